/*
 * Shows the end-of-mission result panel, where three result rows slide their titles into place.
 * The caller fills the figures through SetKillZombieInfo for a real mission or SetKillDummyInfo
 * for training, and sets the OK button's action with SetOKAction. While the panel is enabled, a
 * video icon is shown. When Update detects its area, a video ad is requested whose callback adds
 * the MissionResultData totals to the save.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MissionResultScene : MonoBehaviour {

	public CText txtMissionSuccess;
	public CText txtMission;
	public CText txtZombieKilled;
	public CText txtHeadShots;
	public Transform missionGold;
	public Transform missionDollar;
	public Transform missionExp;
	public Transform totalGold;
	public Transform totalDollar;
	public Transform totalExp;

	public Button btnOK;
	public Transform item1;
	public Transform item2;
	public Transform item3;
	/// <summary>
	/// Stays null until SetOKAction is called, and OK does nothing while it is null.
	/// </summary>
	private Action actionWhenPressOK;

	void Start() {
		SceneHandler.ClearSceneHistory ();

		PerformAnim ();
		// Reads the field at click time, so SetOKAction can be called before or after Start.
		btnOK.onClick.AddListener (delegate() {
			if (actionWhenPressOK != null) {
				actionWhenPressOK ();
			}
		});
	}

	/// <summary>
	/// After a 0.1 s delay the titles start at 0, 0.2 and 0.4 s offsets, so they move at about 0.1,
	/// 0.3 and 0.5 s.
	/// </summary>
	private void PerformAnim() {
		Invoker.invoke (delegate() {
			MoveTitle (item1, 0);
			MoveTitle (item2, .2f);
			MoveTitle (item3, .4f);
		}, .1f);
	}

	/// <summary>
	/// Moves the row's Title child to the world position of its Nail child over 0.2 s with a
	/// bounce-in ease.
	/// </summary>
	private void MoveTitle(Transform item, float time) {
		Invoker.invoke (delegate() {
			Transform title = Utils.FindDeepChild (item, "Title");
			RectTransform destRectTran = Utils.FindDeepChild (item, "Nail").GetComponent<RectTransform> (); 
			Vector3 destPosition  = destRectTran.position;
			LeanTween.move(title.gameObject, destPosition, .2f).setEaseInBounce();
		}, time);
	}

	/// <summary>
	/// Each reward or total row is shown only when its value is above zero, so a zero or negative
	/// value hides it.
	/// </summary>
	public void SetKillZombieInfo(bool success, int missionNum, int zombieKilled, int headShots, 
		int rewardGold, int rewardDollar, int rewardExp,
		int _totalGold, int _totalDollar, int _totalExp) {

		item1.gameObject.SetActive (true);
		item2.gameObject.SetActive (true);
		item3.gameObject.SetActive (true);

		txtMissionSuccess.SetText(success? "Mission Success" : "Mission Failed", true);
		txtMission.SetText("Mission    {0}", missionNum.ToString());
		Fx.SetValue (txtZombieKilled, zombieKilled, 1, 0);
		Fx.SetValue (txtHeadShots, headShots, 1, 0);

		if(rewardGold > 0) {
			missionGold.gameObject.SetActive(true);
			Fx.SetValue (missionGold.GetComponent<CText>(), rewardGold, 1.5f, 0);
		} else {
			missionGold.gameObject.SetActive(false);
		}

		if(rewardDollar > 0) {
			missionDollar.gameObject.SetActive(true);
			Fx.SetValue (missionDollar.GetComponent<CText>(), rewardDollar, 1.5f, 0);
		} else {
			missionDollar.gameObject.SetActive(false);
		}

		if(rewardExp > 0) {
			missionExp.gameObject.SetActive(true);
			Fx.SetValue (missionExp.GetComponent<CText>(), rewardExp, 1.5f, 0);
		} else {
			missionExp.gameObject.SetActive(false);
		}

		if(_totalDollar > 0) {
			totalDollar.gameObject.SetActive(true);
			Fx.SetValue (Utils.FindDeepChild (totalDollar, "Price").GetComponent<CText>(), _totalDollar, 2, 0);
		} else {
			totalDollar.gameObject.SetActive(false);
		}

		if(_totalGold > 0) {
			totalGold.gameObject.SetActive(true);
			Fx.SetValue (Utils.FindDeepChild (totalGold, "Price").GetComponent<CText>(), _totalGold, 2, 0);
		} else {
			totalGold.gameObject.SetActive(false);
		}
		
		if(_totalExp > 0) {
			totalExp.gameObject.SetActive(true);
			Fx.SetValue (Utils.FindDeepChild (totalExp, "Price").GetComponent<CText>(), _totalExp, 2, 0);
		} else {
			totalExp.gameObject.SetActive(false);
		}


	}

	/// <summary>
	/// Training result: rows 1 and 3 and the two dollar rows are shown, and the values are set as
	/// plain text without Fx.SetValue. The mission and total dollar texts both show rewardDollar.
	/// </summary>
	internal void SetKillDummyInfo(int dummyShoted, int rewardDollar) {

		item1.gameObject.SetActive (true);
		item2.gameObject.SetActive (false);
		item3.gameObject.SetActive (true);


		missionDollar.gameObject.SetActive(true);
		missionGold.gameObject.SetActive(false);
		missionExp.gameObject.SetActive(false);
		totalDollar.gameObject.SetActive(true);
		totalExp.gameObject.SetActive(false);
		totalGold.gameObject.SetActive(false);


		txtMission.SetText("Mission Training", true);

		txtZombieKilled.SetText (dummyShoted.ToString());

		missionDollar.gameObject.SetActive(true);
		missionDollar.GetComponent<CText>().SetText(rewardDollar+"");
		
		Utils.FindDeepChild (totalDollar, "Price").GetComponent<CText>().SetText(rewardDollar+"");

	}

	internal void SetOKAction(Action action)
	{
		this.actionWhenPressOK = action;
	}

	/// <summary>
	/// Logs the stored totals and shows the video icon each time the panel is enabled.
	/// </summary>
	public void OnEnable()
	{
		Debug.Log("+++ Gold:" + MissionResultData.Ins.totalRewardGold);
		Debug.Log("+++ Dollar:" + MissionResultData.Ins.totalRewardDollar);
		Debug.Log("+++ Exp:" + MissionResultData.Ins.totalRewardExp);
		Adunion4Unity.Instance.ShowVideoIcon();

	}

	/// <summary>
	/// Hides the icon, then adds the stored gold, dollar and exp totals, saves, and refreshes the
	/// top menu.
	/// </summary>
	public void VideoCallBack_Double() {
		Adunion4Unity.Instance.HiddenVideoIcon();

		PlayerSave.Ins.AddGold(MissionResultData.Ins.totalRewardGold);
		PlayerSave.Ins.AddDollar(MissionResultData.Ins.totalRewardDollar);
		PlayerSave.Ins.AddExp(MissionResultData.Ins.totalRewardExp);
		Adunion4Unity.Instance.Toast("Congratulation! Get double reward !");
		PlayerSave.Ins.Save();
		
		TopMenu.Ins.UpdateView();

	}

	void Update()
	{
		// Checked every frame: whenever CheckInVideoIconArea returns true, a video ad is requested
		// with VideoCallBack_Double as its callback.
		if (Adunion4Unity.Instance.CheckInVideoIconArea()) {
			Adunion4Unity.Instance.ShowVideoAd("23");
			AdVedioCallBack.Instance.SetCallback(VideoCallBack_Double);
		}
	}

	/// <summary>
	/// Hides the video icon when the panel is disabled, so it doesn't stay on the next screen.
	/// </summary>
	void OnDisable()
	{
		AdVedioCallBack.Instance.DoDelay("12");
		Adunion4Unity.Instance.HiddenVideoIcon();
	}

}
