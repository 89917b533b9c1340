/*
 * Plain C# singleton that bridges Unity to two Java classes through AndroidJavaClass: one for ads,
 * dialogs, sharing and a floating video icon, the other for payments. The first access to Instance
 * runs Init, which gets the current Unity activity, initializes both Java classes with it, and
 * creates the two callback GameObjects whose names go to Java through setHandleName. Product
 * strings are mapped to numeric pay ids before charging. PlayerPrefs and static fields track the
 * daily share and which video icon is showing.
 */
using System;
using UnityEngine;

public class Adunion4Unity
{
    private static Adunion4Unity mInstance;

    /// <summary>
    /// Fully qualified Java class names that Init resolves with AndroidJavaClass; every later
    /// CallStatic goes through these.
    /// </summary>
    private readonly string AdndroidAdPackageName = "obey.quiet.ShowApi";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private readonly string AndroidPayClassName = "obey.quiet.PayApi";
    
    private AndroidJavaClass mAndroidAdClass = null;
    private AndroidJavaClass mAndroidPayClass = null;
    private AndroidJavaObject mAdnroidGameObj = null;
    private AndroidJavaObject mActivity = null;
    private AndroidJavaObject mWindow = null;
    
    /// <summary>
    /// When true, both callback components fire their callbacks immediately, and Pay records its
    /// arguments for AdPayCallback.
    /// </summary>
    public static readonly bool debug = false;
    private bool isShowVideoIcon = false;
    
    /// <summary>
    /// True means the daily share is still available; SetTime sets it, and ShareFB consumes it.
    /// </summary>
    private bool notLogin = false;

    public Adunion4Unity()
    {

    }

    public static Adunion4Unity Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Adunion4Unity();
                // Init runs only on the first access, so the Java setup and callback GameObjects
                // are created once.
                mInstance.Init();
            }
            return mInstance;
        }
    }

    private void Init()
    {
        if (null == mAndroidAdClass)
        {
            mAndroidAdClass = new AndroidJavaClass(AdndroidAdPackageName);
        }
        if (null == mAndroidPayClass)
        {
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        }
        if (null == mActivity)
        {
            // The using block disposes only the UnityPlayer class wrapper; the activity object
            // read from it stays in mActivity.
            using (AndroidJavaClass UnityPlayer = new AndroidJavaClass(UnityPlayerName))
            {
                mActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        // The Java init and onCreate calls happen only when both the class and the activity were
        // obtained.
        if (mAndroidAdClass != null && mActivity != null)
        {
            mAndroidAdClass.CallStatic("init", mActivity);
        }
        if (mAndroidPayClass != null && mActivity != null)
        {
            mAndroidPayClass.CallStatic("onCreate", mActivity);
        }
        if (mWindow == null && mActivity != null)
        {
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        }
        // AddComponent runs Awake immediately, which makes each new component its class's static
        // Instance and keeps its GameObject across scenes.
        GameObject AdVedioObject = new GameObject ();
		AdVedioObject.name = "AdVedioCallBack";
		// The ad class receives the activity and the name, while the pay class below receives only
		// the name.
		this.SetHandleName (AdVedioObject.name);
		AdVedioObject.AddComponent<AdVedioCallBack> ();
        GameObject AdPayObject = new GameObject();
        AdPayObject.name = "PayCallback";
        if (mAndroidPayClass != null) {
            mAndroidPayClass.CallStatic("setHandleName", AdPayObject.name);
        }
		AdPayObject.AddComponent<AdPayCallback> ();
	}

	private void SetHandleName(string name){
		mAndroidAdClass.CallStatic("setHandleName", mActivity,name);
	}

    public void CloseBanner(){
        Debug.Log("+++ CloseBanner:" );
    }
    public void ShowFullScreenAd(string type)
	{
		Debug.Log("+++ ShowFullScreenAd: "+type );
        mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
    }
    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }
    public void ExitGame(){
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity,"Are you sure to exit game?");
        }
    }
    public void ShareFB()
    {
        if (notLogin)
        {
            notLogin = false;
            Debug.Log("+++ ShareFB");
            mAndroidAdClass.CallStatic("shareFb", mActivity);
        }else{
            Toast("Had shared today");
        }
    }

    public void SetTime(){
		Debug.Log ("+++ current day:"+ System.DateTime.Now.Day);
		// Only the day of the month is compared; for example, a last value of 5 and a current date
		// of the 5th of a later month count as the same day, so notLogin is not set.
		if (System.DateTime.Now.Day!=PlayerPrefs.GetInt("last_time", 0))
			notLogin = true;
		PlayerPrefs.SetInt ("last_time",System.DateTime.Now.Day);
    }

    public void Pay(string payStr){
        switch (payStr)// 根据字符串的值选择分支
        {
        // cash1–cash6 map to ids 0–5 and gold1–gold6 to ids 6–11; for example, "gold2" calls
        // Pay(7, "gold2"). Any other string matches no case and charges nothing.
        case "cash1":
            Pay(0,payStr);
            break;
        case "cash2":
            Pay(1,payStr);
            break;
        case "cash3":
            Pay(2,payStr);
            break;
        case "cash4":
            Pay(3,payStr);
            break;
        case "cash5":
            Pay(4,payStr);
            break;
        case "cash6":
            Pay(5,payStr);
            break;
        case "gold1":
            Pay(6,payStr);
            break;
        case "gold2":
            Pay(7,payStr);
            break;
        case "gold3":
            Pay(8,payStr);
            break;
        case "gold4":
            Pay(9,payStr);
            break;
        case "gold5":
            Pay(10,payStr);
            break;
        case "gold6":
            Pay(11,payStr);
            break;
        }

    }
    /// <summary>
    /// This overload sends only the id to doCharge, while the overload below also sends the product
    /// string.
    /// </summary>
    public void Pay(int payid)
    {
        if (debug){
            AdPayCallback._id = payid;
        }
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: "+payid);
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }
    public void Pay(int payid,string payStr)
    {
        if (debug){
            AdPayCallback._id = payid;
            AdPayCallback._pay = payStr;
        }
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: "+payid);
            Debug.Log("+++ pay str: "+payStr);
			mAndroidPayClass.CallStatic("doCharge", payid,payStr);
        }
    }

    /// <summary>
    /// Every button name returns true. btnEquip only partly hides the icon, keeping iconName, so
    /// that btnOK can show "p28" again.
    /// </summary>
    public bool OnBtnClick(GameObject temp){
        String name = temp.name;
        Debug.Log("+ _ + Click "+name);
        switch (name)
        {
		case "btnEquip":
			if(iconName.Equals("p28")) PartHideViideoIcon();
			return true;
		case "btnOK":
			if(iconName.Equals("p28")) ShowVideoIcon("p28");
            return true;
        default:
            return true;
        }
    }

    public void Toast(string msg){
        Debug.Log("+++ Show Toast:" +msg);
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }
    public void ShowVideoRewardDlg(int coin){
        string msg = string.Format("Congratulations! Get a reward, Coin: {0}",coin);
        Toast(msg);
    }
    /// <summary>
    /// Holds the image name of the icon shown last; HiddenVideoIcon clears it, but
    /// PartHideViideoIcon leaves it.
    /// </summary>
    public static string iconName = "";
    public void ShowVideoIcon(string imgName,string position, int x, int y, int w, int h,bool animation){
            isShowVideoIcon = true;
            iconName = imgName;
            mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }
    public void HiddenVideoIcon(){
        Debug.Log("+++ Hide icon");
        isShowVideoIcon = false;
        iconName = "";
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }
	public void PartHideViideoIcon(){
		Debug.Log("+++ Part hide icon");
		isShowVideoIcon = false;
		mAndroidAdClass.CallStatic("hiddenVideoIcon");
	}
	public void ShowVideoIcon(){
		Debug.Log ("+++ ShowDoubleIcon");
		ShowVideoIcon("p23", "23", 90, 100, 0, 0, true);
    }
    public void ShowVideoIcon(string imgName){
        // Only "p28" and "p25" are recognized; any other name shows nothing.
        if (imgName.Equals("p28")) ShowVideoIcon(imgName, "28", 70, 75, 0, 0, true);
        if (imgName.Equals("p25")) ShowVideoIcon(imgName, "25", 75, -9, 0, 0, true);
    }
    /// <summary>
    /// Only a touch on finger 0 in its Began phase is tested, and the Java side decides the hit
    /// from the screen coordinates. Without a shown icon or a new touch, the result is false.
    /// </summary>
    public bool CheckInVideoIconArea(){
        if (!isShowVideoIcon) return false;
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            Vector3 position = Input.GetTouch(0).position;
            float x = position.x;
            float y = position.y;
            bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
            Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + flag);
            return flag ;
        }
        return false;
    }
    /// <summary>
    /// AdVedioCallBack.Update shows full-screen ad "11" on its next frame after this call.
    /// </summary>
    public void SetPause(){
        AdVedioCallBack.pause = true;
        AdVedioCallBack.pauseTime = Time.realtimeSinceStartup;
    }
    public void PrintChild(Transform trans){
        foreach (Transform child in trans){
            Debug.Log("+++ Child:" + child.gameObject.name);
        }
    }
    /// <summary>
    /// The comparison is exact and case-sensitive.
    /// </summary>
    public static bool SetWord(string mText){
        if (mText.Equals("One Time Offer"))
        {
            return true;
        }
        return false;
    }
}
