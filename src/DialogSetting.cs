/*
 * A settings popup that loads the sound, music and sensitivity values from PlayerSave in Start and
 * wires buttons that change and store them. Accept closes the popup and loads the Menu scene,
 * while Cancel only closes it; both run the close callback first. Sensitivity changes are stored
 * through a scheduled save and pushed to the aiming input when the popup is disabled. Other
 * buttons switch between two music themes or download map data and pass it to the configurator.
 */
using System;
using System.Collections;
using static Constants;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogSetting : MonoBehaviour
{

	public Button btnSound;
	public Button btnMusic;
	public Button btnAccept;
	public Button btnCancel;
	public Slider sliderSensitive;

	Action actionOnClose;

	public Button btnChangeMusic;
	public Button btnGetData;


	/// <summary>
	/// OnDisable checks this so the aim sensitivity is only pushed after the slider has actually
	/// moved.
	/// </summary>
	bool sensitiveChange = false;

	void Start () {

		Adunion4Unity.Instance.PrintChild (btnAccept.transform);
		btnAccept.GetComponentInChildren<CText>().SetText("HOME", true);

		//------------init-------------
		SetButtonOnOff(btnSound.transform, PlayerSave.Ins.soundOn);
		SetButtonOnOff(btnMusic.transform, PlayerSave.Ins.musicOn);
		// This runs before the slider listener is added, so setting the initial value does not
		// mark the sensitivity as changed.
		sliderSensitive.value = PlayerSave.Ins.sensitive;
		//-------------------------

		//-------------action------------
		btnSound.onClick.AddListener(() => {
			Debug.Log("+++ btnSound");
			AdVedioCallBack.pause = false;
			// Each toggle flips the flag, updates its label, mutes with the inverse of the flag
			// and saves right away.
			PlayerSave.Ins.soundOn = !PlayerSave.Ins.soundOn;
			SetButtonOnOff(btnSound.transform, PlayerSave.Ins.soundOn);
			SoundPlayer.Ins.muteSound(!PlayerSave.Ins.soundOn);
			PlayerSave.Ins.Save();

		});

		btnMusic.onClick.AddListener(() => {
			Debug.Log("+++ btnMusic");
			AdVedioCallBack.pause = false;
			PlayerSave.Ins.musicOn = !PlayerSave.Ins.musicOn;
			SetButtonOnOff(btnMusic.transform, PlayerSave.Ins.musicOn);
			SoundPlayer.Ins.muteMusic(!PlayerSave.Ins.musicOn);
			PlayerSave.Ins.Save();
		});

		sliderSensitive.onValueChanged.AddListener((value) => {
			Debug.Log("+++ sliderSensitive");
			AdVedioCallBack.pause = false;
			PlayerSave.Ins.sensitive = value;
			sensitiveChange = true;
			// Unlike the toggles, the slider does not save directly; it asks Controller for a
			// scheduled save on each change.
			Controller.Ins.SchedulePlayerSave();
		});

		btnAccept.onClick.AddListener(() => {
			Debug.Log("+++ btnAccept");
			AdVedioCallBack.pause = false;
			AdVedioCallBack.pauseBug = true;
			if (actionOnClose != null)
			{
				// The callback runs before the popup is destroyed and the scene changes.
				actionOnClose();
			}
			Destroy(gameObject);
			SceneManager.LoadScene("Menu");
		});

		btnCancel.onClick.AddListener(() =>
		{
			Debug.Log("+++ btnCancel");
			if(GameUtils.dialogFlag)
			{
                		Adunion4Unity.Instance.ShowVideoIcon("p28");
			}
			AdVedioCallBack.pause = false;
			AdVedioCallBack.pauseBug = true;
			if (actionOnClose != null)
			{
				actionOnClose();
			}
			Destroy(gameObject);
			
		});

		btnChangeMusic.onClick.AddListener(() => {
			// The button's object name holds the state. A name containing "_1" plays MainTheme2
			// and becomes "_2"; any other name plays MainTheme and becomes "_1".
			if (btnChangeMusic.gameObject.name.Contains("_1"))
			{
				SoundPlayer.Ins.playMusic(ZCSound.MainTheme2.ToString(), true);
				btnChangeMusic.gameObject.name = "_2";
			}
			else {
				SoundPlayer.Ins.playMusic(ZCSound.MainTheme.ToString(), true);
				btnChangeMusic.gameObject.name = "_1";
			}
		});

		btnGetData.onClick.AddListener(() => {
			// The coroutine is started by its name string, so it has to match GetMapDataFromGG
			// exactly.
			StartCoroutine("GetMapDataFromGG");
		});
	}

	void SetButtonOnOff(Transform tranBtn, bool on)
	{
		
		// Each toggle button needs a descendant named "text" that carries a CText.
		var text = Utils.FindDeepChild(tranBtn.transform, "text").GetComponent<CText>();

		if (on)
		{
			text.SetText ("On", true);
		}
		else
		{
			text.SetText ("Off", true);
		}
	}

	internal void SetOnCloseAction(Action action)
	{
		actionOnClose = action;
	}

	IEnumerator GetMapDataFromGG()
	{
		WWW data = new WWW("https://drive.google.com/uc?export=download&id=YOUR_MAP_DATA_FILE_ID");

		yield return data;
		
		
		// On a download error the message is only logged and ParseMapData is not called.
		if (data.error != null)
		{
			Debug.LogError("Error .. " + data.error);
		}
		else
		{
			// The byte-order mark is removed from the downloaded bytes before the JSON is parsed.
			string text = Utils.GetJsonstringWithouBOM(data.bytes);
			Configurator.Ins.ParseMapData(text);
		}
	}

	void OnDisable()
	{
		if(StoreScene.storeIcon)
		{
			Adunion4Unity.Instance.ShowVideoIcon("p25");
		}
		if(WeaponShopScene.weaponIcon)
		{
			Adunion4Unity.Instance.ShowVideoIcon("p28");
		}
		if (sensitiveChange)
		{
			Resources.FindObjectsOfTypeAll<FPSAimInput>()[0].SetSensitive(PlayerSave.Ins.sensitive);
		}
	}
	public void OnEnable()
	{
		Adunion4Unity.Instance.HiddenVideoIcon();
	}
}
