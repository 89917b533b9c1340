/*
 * Unity component on the "AdVedioCallBack" GameObject, whose name Init in Adunion4Unity passes to
 * the Java ad class. handleResult runs the one-shot Action stored by SetCallback when the first
 * comma-separated field is "1". The component also triggers full-screen ads: DoDelay runs a
 * coroutine, and Update acts on the static pause flag that SetPause sets.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdVedioCallBack : MonoBehaviour {
	public static bool pause = false;
	public static float pauseTime = 0.0f;
	public static bool pauseBug = true;
	/// <summary>
	/// adTime is the coroutine's wait in seconds, and nothing in this class assigns it after its
	/// initial 0.
	/// </summary>
	private float adTime = 0;
	private Action callback;
	private static AdVedioCallBack mInstance;
	public static AdVedioCallBack Instance{ 
		get{ 
			if (mInstance == null) {
				mInstance = new AdVedioCallBack();
			}
			return mInstance;
		}
	}

	void Awake() {
		Debug.Log("+++AdVedioCallBack Awake: ");
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void handleResult(string result){
		Debug.Log ("+++AdVedioCallBack handleResult: "+result);
		if (!string.IsNullOrEmpty (result)) {
			string[] str = result.Split(',');
			if (str[0].Equals("1")) {
				Debug.Log ("+++AdVedioCallBack str : "+str[0]);
				if (callback != null) {
					Debug.Log ("+++ callback is not null");
					callback();
					// The Action is cleared after it runs, so a reward is granted once per
					// SetCallback.
					callback = null;
				}
			}
		}
	}
	
	public void SetCallback(Action action) {
		callback = action;
		if (Adunion4Unity.debug) {
			action();
		}
	}
	public void DoDelay(string type){
        // A stored "AdFree" value of 1 skips the ad entirely.
        if (PlayerPrefs.GetInt("AdFree", 0) == 1) return;
        Debug.Log("+++ DoDelay");
        StartCoroutine(AdDelay(type));
	}
	IEnumerator AdDelay(string type){
		Debug.Log ("+++ ad delay 0.3s");
		yield return new WaitForSeconds(adTime);
		Adunion4Unity.Instance.ShowFullScreenAd(type);
	}
	// Update is called once per frame
	void Update () {
		// SetPause stores the current realtimeSinceStartup, so the difference is already
		// non-negative on the next frame; ad type "11" shows once, and pause is reset.
		if (pause && Time.realtimeSinceStartup - pauseTime >= 0.0f ) {
			Adunion4Unity.Instance.ShowFullScreenAd ("11");
			pause = false;
		}
	}
}
