using static Constants;
using UnityEngine;
using UnityEngine.UI;

public class DialogTrainingCountDown : MonoBehaviour
{

    public CText countDownTime;
    public Button btnOK;
    public Button btnWatchVideo;

    void Start()
    {
        // Runs first after 0.1 s, so the label is filled almost at once, then every second.
        InvokeRepeating("OnOneSecond", 0.1f, 1);

        btnOK.onClick.AddListener(() => {
            Destroy(gameObject);
        });
        
        btnWatchVideo.onClick.AddListener(() =>
        {
            DialogMan.Ins.ShowWaiting(true);
            TapjoyHandler.Ins.OnUserTapWatchVideoForTraining((error)=> {
                DialogMan.Ins.ShowWaiting(false);
                GameUtils.Ins.HandleTapjoyCallBack(error);
            });
            // The popup closes as soon as the video is requested. Completion is handled through
            // the event and the callback, not by this popup.
            Destroy(gameObject); //because anytime of tap video to train is a web lag and the countdown will be so long
        });

        EventManager.registerIfNotRegister(ZCEvent.TapjoyWatchVideoForTrainingComplete.ToString(), OnWatchVideoComplete);
    }

    /// <summary>
    /// Unity never calls a method named Destroy by itself, so this only removes the listener if
    /// something calls it explicitly.
    /// </summary>
    void Destroy()
    {
        EventManager.removeListener(ZCEvent.TapjoyWatchVideoForTrainingComplete.ToString(), OnWatchVideoComplete);
    }

    // Static, so every popup registers the same listener, once; it outlives the popup, which closes
    // when the video is requested.
    static void OnWatchVideoComplete(object data)
    {
    	
        SceneHandler.ToTraining();
    }

    void OnOneSecond()
    {
        var now = Utils.GetSecondSineEpoch();

        long at = now;
        // The first milestone is taken as the end time. With no milestones the difference is zero
        // and the label keeps its old text.
        if (PlayerSave.Ins.listTrainingMileStone.Count > 0)
        {
            at = PlayerSave.Ins.listTrainingMileStone[0];
        }

        long dif = at - now;

        if (dif > 0) { 
            // For example, a difference of 125 s gives 2 minutes and 5 seconds, shown as "02 :
            // 05".
            var mimute = (int)(dif/60f);
            var second = (int)(dif - mimute * 60);
            countDownTime.SetText(Utils.PaddingZero(mimute, 2) + " : " + Utils.PaddingZero(second, 2));
        }
    }
}
