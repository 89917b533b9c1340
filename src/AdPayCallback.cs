/*
 * Unity component on the "PayCallback" GameObject, whose name Init in Adunion4Unity passes to the
 * Java pay class. handleResult reads a comma-separated result and, when its first field is "1",
 * hands the third field to the callback stored by SetCallback.
 */
using UnityEngine;
using System;

public class AdPayCallback : MonoBehaviour {
	private Action<string> callback;
	private static AdPayCallback mInstance;
	public static int _id;
	public static AdPayCallback Instance{ 
		get{ 
			if (mInstance == null) {
				mInstance = new AdPayCallback();
			}
			return mInstance;
		}
	}

	void Awake() {
		Debug.Log("+++AdPayCallback Awake: ");
		// Awake replaces the static instance with the component that AddComponent creates, and
		// DontDestroyOnLoad keeps it across scene loads.
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void handleResult(string result){
		Debug.Log ("+++AdPayCallback handleResult: "+result);
		if (!string.IsNullOrEmpty (result)) {
			string[] str = result.Split(',');
			// A first field of "1" means success, and fields 1 and 2 are then read, so the result
			// needs at least three fields; for example, "1,3,cash4" passes "cash4".
			if (str[0].Equals("1")) {
				Debug.Log ("+++AdPayCallback payId : "+str[1]);
				Debug.Log ("+++AdPayCallback payStr : "+str[2]);
				if (callback != null) {
					Debug.Log ("+++ callback is not null");
					callback(str[2]);
					// The callback is cleared after one call, so each SetCallback registration
					// fires at most once.
					callback = null;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}
	public static string _pay = "";
	public void SetCallback(Action<string> action) {
		callback = action;
		if (Adunion4Unity.debug) {
			// In debug mode the callback runs at once with the product string that Pay last stored
			// in _pay.
			callback(_pay);
		}
	}
}
