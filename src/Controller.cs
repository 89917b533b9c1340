using UnityEngine;
using UnityEngine.SceneManagement;
using ZCEvent = Constants.ZCEvent;
using ZCZombie = Constants.ZCZombie;
using ZCSound = Constants.ZCSound;
using ZCResName = Constants.ZCResName;
using ZCGun = Constants.ZCGun;
using MissionType = Constants.MissionType;

public class Controller : MonoBehaviour
{
	private RectTransform canvasRect;
	private Player player;
	private static Controller ins = null;
	public static Controller Ins{
		get{ return ins;}
	}

	private int chooseMapLevel;
	private bool saveData = false;
	private bool missionFinished = false;
	private int bulletHitHeadCount = 0;
	private int zombieDiedCount = 0;
	public  bool showedFirstTimeChargePromotion = false;

	void Awake ()
	{
		Adunion4Unity.Instance.CloseBanner ();
		//create singleton
		if (ins == null) {
			ins = this.GetComponent<Controller> ();
		
			//on 1 sec
			InvokeRepeating ("OnOneSecond", 0.1f, 1);

			//register event
			EventManager.registerIfNotRegister (ZCEvent.PlayerGetHit.ToString (), (playerGetHitInfo) => {
				PlayerGetHitInfo info = playerGetHitInfo as PlayerGetHitInfo;
				if (info.zombie == ZCZombie.Boomer)
				{
					IngameHUD.Ins.DrawCameraBlood();
				}
				// Hits that land after death are ignored, so OnMissionFailed fires only on the hit
				// that kills.
				if (player.IsAlive())
				{
					float oldHpRatio = player.GetHPRatio();
					bool tookDamagedForItem;
						
					bool deadDueToHit = player.TakeDamaged((int)info.dmg, out tookDamagedForItem);

					IngameHUD.Ins.OnPlayerGetHit();
					// When an item absorbs the damage, the item state is saved by the periodic
					// save, not right away.
					if (tookDamagedForItem)
					{
						SchedulePlayerSave();
					}
					
					if (deadDueToHit){
						IngameHUD.Ins.ShowMissionFailed (string.Empty);
						EventManager.fire (ZCEvent.OnMissionFailed.ToString (), null, false);
					} else
					{
						// Music intensity changes only when a threshold is crossed downward on
						// this hit. Damage taken by an item never triggers it, and the 25% check
						// comes first, so one big hit that crosses both thresholds picks
						// Intensity_Hard.
						if (!tookDamagedForItem){
							if (oldHpRatio > 0.25f && player.GetHPRatio() <= 0.25f)
							{
								SoundPlayer.Ins.TransitionToMusic(ZCSound.Intensity_Hard.ToString(), 2.0f);
							} else if (oldHpRatio > 0.75f && player.GetHPRatio() <= 0.75f)
							{
								SoundPlayer.Ins.TransitionToMusic(ZCSound.Intensity_Medium.ToString(), 2.0f);
							}
						
						}
					}
				}
			});
			EventManager.registerIfNotRegister(ZCEvent.ResourceLoaded.ToString(), (u) => { //at beginning of game
				//init bullet hit pool
				Pool.initPool(ResourceLoader.Ins.GetMiscResource(ZCResName.Fx_BulletHitBlood.ToString()), 5);
			});
			EventManager.registerIfNotRegister (ZCEvent.GunHit.ToString (), (u) => {
				OnGunHit (u as HitInfo);
			});
			EventManager.registerIfNotRegister (ZCEvent.OnMissionSuccess.ToString (), (u) => {
				// Success and failure share this flag, so only the first result in a mission gives
				// a reward. The flag is cleared only when the delayed menu load runs, 6 s later.
				if (missionFinished) {
					return;
				}
				missionFinished = true;

				//analytics
				ZCAnalytics.LogUserCompleteMission (ins.GetChooseMapLevel ());

				//if has next map, listFinish mission
				MapDataParser.Map nextMap = Configurator.Ins.GetMapData (ins.GetChooseMapLevel () + 1);
				if (nextMap != null) {//next level
					//load finished mission
					PlayerSave.Ins.listFinishedMissionsIdx.Add (ins.GetChooseMapLevel () - 1);
					//SchedulePlayerSave
					SchedulePlayerSave ();
				}

				MissionHandler.Ins.OnCompleteMission ();
					
				Invoker.invoke (() => {
					//sound
					SoundPlayer.Ins.playSound(ZCSound.MissionAccomplished.ToString(), false, false);
				}, 0.8f);

				//show UI

				MapDataParser.Map map = Configurator.Ins.GetMapData (chooseMapLevel);
				MissionResultData.Ins.isWin = true;
				MissionResultData.Ins.missionNum = chooseMapLevel;
				MissionResultData.Ins.zombieKilled = zombieDiedCount;
				MissionResultData.Ins.headShots = bulletHitHeadCount;
				MissionResultData.Ins.rewardDollar = map.reward.dollar;
				MissionResultData.Ins.rewardExp = map.reward.exp;
				MissionResultData.Ins.rewardGold = map.reward.gold;
				// Boosts scale dollars and exp but not gold. For example, 100 dollars with a 1.5
				// boost gives 150, and the cast to int truncates any fraction.
				MissionResultData.Ins.totalRewardDollar = (int)(map.reward.dollar * Boosts.Ins.GetBoostDollar());
				MissionResultData.Ins.totalRewardGold = map.reward.gold;
				MissionResultData.Ins.totalRewardExp = (int)(map.reward.exp * Boosts.Ins.GetBoostExp());
				
				PlayerSave.Ins.AddGold (MissionResultData.Ins.totalRewardGold);
				PlayerSave.Ins.AddDollar (MissionResultData.Ins.totalRewardDollar);
				PlayerSave.Ins.AddExp (MissionResultData.Ins.totalRewardExp);
				
				PlayerSave.Ins.Save();
				
				//back home and show ui: 6 sec
				Invoker.invoke (() => {
					MissionResultData.Ins.missionType = MissionType.ShootZombie;
					SceneManager.LoadScene ("Menu");
					missionFinished = false;
				},6);

			});
			EventManager.registerIfNotRegister (ZCEvent.OnMissionFailed.ToString (), (u) => {
				if (missionFinished)
				{
					return;
				}
				missionFinished = true;

				MapDataParser.Map map = Configurator.Ins.GetMapData (chooseMapLevel);
				MissionResultData.Ins.isWin = false;
				MissionResultData.Ins.missionNum = chooseMapLevel;
				MissionResultData.Ins.zombieKilled = zombieDiedCount;
				MissionResultData.Ins.headShots = bulletHitHeadCount;
				// A failed mission pays a share of the map reward through the configured
				// multipliers, then the boost applies on top, with a truncation at each step; gold
				// is always 0.
				MissionResultData.Ins.rewardDollar = (int)(map.reward.dollar * Configurator.Ins.GetFailedMissionRewardDollarMul());
				MissionResultData.Ins.rewardExp = (int)(map.reward.exp * Configurator.Ins.GetFailedMissionRewardEXPMul());
				MissionResultData.Ins.rewardGold = 0;
				MissionResultData.Ins.totalRewardDollar = (int)(MissionResultData.Ins.rewardDollar * Boosts.Ins.GetBoostDollar());
				MissionResultData.Ins.totalRewardGold = 0;
				MissionResultData.Ins.totalRewardExp = (int)(MissionResultData.Ins.rewardExp * Boosts.Ins.GetBoostExp());
				
				PlayerSave.Ins.AddGold (MissionResultData.Ins.totalRewardGold);
				PlayerSave.Ins.AddDollar (MissionResultData.Ins.totalRewardDollar);
				PlayerSave.Ins.AddExp (MissionResultData.Ins.totalRewardExp);
				
				PlayerSave.Ins.Save();
			
				//back home and show ui: 6 sec
				Invoker.invoke (() => {
					MissionResultData.Ins.missionType = MissionType.ShootZombie;
					SceneManager.LoadScene ("Menu");
					missionFinished = false;
				},6);

				Invoker.invoke (() => {
					//sound
					SoundPlayer.Ins.playSound(ZCSound.MissionFailed.ToString(), false, false);
				}, 0.8f);
			});

			EventManager.registerIfNotRegister (ZCEvent.OnGunReloaded.ToString (), (remainNCount) => {
				// With infinite bullets, reloads and ammo purchases leave the saved ammo
				// untouched.
				if (Boosts.Ins.isInfinitedBullet)
				{
					return;
				}
				int[] arrayBulletWasted = remainNCount as int[];
				// The payload is an int array, and index 1 holds the rounds wasted on reload. They
				// are taken from the saved ammo and written later by the periodic save.
				int numBulletWasted = arrayBulletWasted[1];
				PlayerSave.Ins.GetGunSave (player.GetUsingGunName ()).currentBullet -= numBulletWasted;
				saveData = true;
			});

			EventManager.registerIfNotRegister (ZCEvent.ThrowGrenade.ToString (), (u) => {
				if (PlayerSave.Ins.grenadeNum > 0) {

					//disable throw grenade for 3 sec
					IngameHUD.Ins.DisableThrowGrenadeFor(3);

					// Grenade and med kit counts are saved at once rather than batched through
					// saveData.
					PlayerSave.Ins.grenadeNum --;
					PlayerSave.Ins.Save();

					IngameHUD.Ins.UpdatePlayerItem();

					player.ThrowGrenade ();

					MissionHandler.Ins.UseGrenade();
				}
			});
			EventManager.registerIfNotRegister (ZCEvent.UseMedKit.ToString (), (u) => {
				if (PlayerSave.Ins.medKitNum > 0) {

					PlayerSave.Ins.medKitNum --;
					// A med kit always heals to full HP, whatever the current HP is.
					player.SetCurHP ((int)player.GetMaxHP ());
					PlayerSave.Ins.Save();

					//update medkit remain num and new heal bar 
					IngameHUD.Ins.UpdatePlayerHealth ();
					IngameHUD.Ins.UpdatePlayerItem();

					MissionHandler.Ins.UseMedkit();
				}
			});
			EventManager.registerIfNotRegister(ZCEvent.BuyAmmo.ToString(), (u) => {
				if (Boosts.Ins.isInfinitedBullet)
				{
					return;
				}
				GunConfigurator gunConfig = Configurator.Ins.GetGunConfig(player.GetUsingGunName());
				if (PlayerSave.Ins.AffordableDollar(gunConfig.bulletPrice))
				{
					GunSave gunSave = PlayerSave.Ins.GetGunSave(gunConfig.gunName);
					
					PlayerSave.Ins.SubDollar(gunConfig.bulletPrice);
					gunSave.currentBullet += gunConfig.bulletPack;
					IngameHUD.Ins.UpdateGunCurrentAmmo(gunSave.currentBullet);
					saveData = true;

					GameObject goCost = Instantiate(ResourceLoader.Ins.Load<Object>("UI/PriceCost", true)) as GameObject;
					Transform trsCost = goCost.transform.FindDeepChild("PriceCost");
					
					Transform trsGun = IngameHUD.Ins.transform.FindDeepChild("Gun");
					
					goCost.transform.FindDeepChild("IconDollar").gameObject.SetActive(true);
					goCost.transform.FindDeepChild("Amount").GetComponent<CText>().SetText("-Video", false);
					
					goCost.transform.SetParent(canvasRect);
					goCost.transform.localPosition = trsGun.transform.localPosition;
					goCost.transform.localScale = Vector3.one;
					
					LeanTween.moveLocalY(trsCost.gameObject, 200.0f, 1.0f)
						.setOnComplete(() => {
							Destroy(goCost);
					});
					
					EventManager.fire(ZCEvent.AmmoSufficent.ToString(), null, false);
				}
			});
			EventManager.registerIfNotRegister(ZCEvent.BulletHitHead.ToString(), (isDead) => {
				if ((bool)isDead)
				{
					SoundPlayer.Ins.playSound (ZCSound.HeadShot.ToString (), false, false);
				}
				bulletHitHeadCount ++;
			});
			EventManager.registerIfNotRegister(ZCEvent.ZombieDie.ToString(), (u) => {
				zombieDiedCount ++;
			});
			EventManager.registerIfNotRegister(ZCEvent.OnPressPause.ToString(), (u) => {
				
				// The scale is a tiny positive value instead of 0, so the game is close to frozen
				// while the settings dialog is open; closing the dialog puts the scale back to 1
				// and turns input on again.
				Time.timeScale = 0.0001f;

				IngameHUD.Ins.EnableInput(false);

				DialogMan.Ins.CreateDialogSeting().SetOnCloseAction(() => {
					Time.timeScale = 1;
					IngameHUD.Ins.EnableInput(true);
				});
			});

			EventManager.registerIfNotRegister(ZCEvent.OnPressSetting.ToString(), (u) => {
				
				DialogMan.Ins.CreateDialogSeting();
			});

			EventManager.registerIfNotRegister(ZCEvent.TapjoyOfferWallComplete.ToString(), (amount) => {
				int award = (int)amount;
				DialogMan.Ins.ShowWaiting(false, 10);
				if (award > 0){
					PlayerSave.Ins.AddGold(award);
					TopMenu.Ins.UpdateView();
					PlayerSave.Ins.Save();
					DialogMan.Ins.CreateOKDialog().SetText("You have received {0} gold", award + string.Empty);
				} else { //no award
					DialogMan.Ins.CreateDialogOfferWallFailed();
				}
			});
			EventManager.registerIfNotRegister(ZCEvent.TapjoyOpenChestComplete.ToString(), (u) => {
				MissionHandler.Ins.OnWatchVideo();
			});
			EventManager.registerIfNotRegister(ZCEvent.UI_ToTraining.ToString(), (u) => {
				if (PlayerSave.Ins.listTrainingMileStone.Count < Configurator.Ins.GetMaxTrainingCount())
				{
					// Each training session takes a slot that frees itself once the interval has
					// passed. With 3 slots and a 3600 s interval, a fourth session started within
					// the hour opens the countdown dialog instead.
					PlayerSave.Ins.listTrainingMileStone.Add(Utils.GetSecondSineEpoch() + Configurator.Ins.GetTrainingIntervalSec());
					SceneHandler.ToTraining();
					SchedulePlayerSave();
				} else
				{
					DialogMan.Ins.CreateDialogTrainingCountDown();
				}
			});
			EventManager.registerIfNotRegister(ZCEvent.OnChargedSuccess.ToString(), (u) => {
				if (!PlayerSave.Ins.chargedFirstTime)
				{
					PlayerSave.Ins.chargedFirstTime = true;
					
					// The VIP gun is given only once, on the first successful charge, and the
					// chargedFirstTime flag keeps it from being granted twice.
					GunSave m4A1VIP = new GunSave(ZCGun.M4A1VIP, false, 0, 100, 1);
					PlayerSave.Ins.GetListGunSave().Add(m4A1VIP);
					DialogMan.Ins.CreateOKDialog().SetText("You have been rewarded with a VIP weapon. Please check your inventory");
					
					SchedulePlayerSave();
				}
			});
			//save data
			InvokeRepeating("SaveData", 1, Configurator.Ins.TIME_SAVE_DATA);

			//IAP
			if (Utils.IsInternetReachable())
			{
				IAP.Ins.init(Configurator.Ins.GetListProductInapp(string.Empty));
			}

			DontDestroyOnLoad (this);
			SceneManager.sceneLoaded += OnLevelFinishedLoading;
			ApplyUserSetting();
		} else {
			Destroy (this.gameObject);
		}
	}

	private void ApplyUserSetting ()
	{
		//sound
		//by default is on => no need to apply
		//need check because of music bug restart music if it play 0 second
		Invoker.invokeLaterFrame (() => {
			// This runs one frame later so SoundPlayer is ready. Sound is on by default, so only
			// the mute state is applied.
			SoundPlayer.Ins.muteMusic(!PlayerSave.Ins.musicOn);
			SoundPlayer.Ins.muteSound(!PlayerSave.Ins.soundOn);
		});
	}
		
	/// <summary>
	/// This only marks the save as pending. SaveData writes it on the next TIME_SAVE_DATA tick, so
	/// several changes lead to one write.
	/// </summary>
	internal void SchedulePlayerSave ()
	{
		saveData = true;
	}

	/// <summary>
	/// Base HP is scaled by the map's hitPointMul and damage is fixed; for example, a Walker on a
	/// map with mul 2 has 200 HP. Nemesis, WhiteWidow and None are left as they are.
	/// </summary>
	internal void SetZombieInfo (BaseZombie baseZombie, ZCZombie zombieName)
	{
		MapDataParser.SpawnData mapSpawnData = Configurator.Ins.GetMapData (chooseMapLevel).spawnData;
		if (zombieName == ZCZombie.Walker) {
			baseZombie.SetInitHP (100 * mapSpawnData.hitPointMul);
			baseZombie.SetDmg (20);
		} else if (zombieName == ZCZombie.Skinner) {
			baseZombie.SetInitHP (50 * mapSpawnData.hitPointMul);
			baseZombie.SetDmg (10);
		} else if (zombieName == ZCZombie.Swat) {
			baseZombie.SetInitHP (200 * mapSpawnData.hitPointMul);
			baseZombie.SetDmg (20);
		} else if (zombieName == ZCZombie.Creeper) {
			baseZombie.SetInitHP (300 * mapSpawnData.hitPointMul);
			baseZombie.SetDmg (30);
		} else if (zombieName == ZCZombie.Boomer) {
			baseZombie.SetInitHP (50 * mapSpawnData.hitPointMul);
			baseZombie.SetDmg (30);
		}
		
	}

	/// <summary>
	/// With the PlayerPrefs flag set, this returns 1 so callers always see ammo available, whatever
	/// the saved count.
	/// </summary>
	internal int GetUsingGunAvailableBullets ()
	{
		GunSave gunSave = PlayerSave.Ins.GetGunSave (player.GetUsingGunName ());
		if (PlayerPrefs.GetInt ("isinfiniteBullet", 0) == 1) {
			return 1;
		}
		return gunSave.currentBullet;
	}


	private void SaveData (){
		//save data
		if (!saveData)
		{
			return;
		}
		saveData = false;
		PlayerSave.Ins.Save();
	}

	internal void SetChooseMapLevel (int level)
	{
		chooseMapLevel = level;
	}

	internal int GetChooseMapLevel()
	{
		return chooseMapLevel;
	}

	#region event
	/// <summary>
	/// When the last zombie is hit, the screen blood is skipped so the slow-motion shot shows
	/// cleanly. Otherwise blood is drawn for hits within 2 units, since 4 is the squared distance.
	/// </summary>
	private void OnGunHit (HitInfo hitInfo)
	{
		if (hitInfo.tagData != null && hitInfo.tagData.ContainsKey(HitInfo.hitZombie)){
			//if this zombie is last zombie and dead, don't draw blood because we will perform slow mo bullet
			if (WalkerSpawner.Ins.IsLastZombieOnMission ()) {
				return;
			}
			//blood splatter when get shot
			if ((this.player.transform.position - hitInfo.rayCastInfo.point).sqrMagnitude <= 4)
			{
				IngameHUD.Ins.DrawCameraBlood();
			} 
		}
	}
	#endregion

	private void OnLevelFinishedLoading (Scene scene, LoadSceneMode mode)
	{
		// A scene other than "Menu" always passes this test, so "Training" and every mission scene
		// get the canvas, player and guns rebuilt here; only the menu skips it, which leaves
		// player pointing at a destroyed object there.
		if (scene.name == "Training" || scene.name != "Menu")
		{
			// Index 0 assumes at least one FPSAimInput exists, loaded or not; a gameplay scene
			// without one throws here and stops the rest of the setup.
			Resources.FindObjectsOfTypeAll<FPSAimInput>()[0].SetSensitive(PlayerSave.Ins.sensitive);
			canvasRect = GameObject.Find("Canvas").GetComponent<RectTransform>();
			player = GameObject.Find ("PlayerContainer").GetComponent<Player> ();
			player.CreateGun (PlayerSave.Ins.GetGunAtSlot (1), PlayerSave.Ins.GetGunAtSlot (2));
		}
		if (scene.name == "Training") {
			IngameHUD.Ins.OnTrainingMap(true);
		} else if (scene.name != "Menu") {
			IngameHUD.Ins.OnTrainingMap(false);

			//reset value
			ResetValueWhenNewMissionLoaded();

			GameObject.Find ("Director").GetComponent<Director> ().Action ();
		} else {
			Transform canvas = GameObject.Find("Canvas").transform;
			canvas.FindDeepChild("DialogLayer").gameObject.SetActive(true);
			canvas.FindDeepChild("LoadingLayer").gameObject.SetActive(true);
			//play music when in main menu
			Invoker.invokeLaterFrame (() => {
				SoundPlayer.Ins.playMusic(ZCSound.MainTheme.ToString(), true);
			});
		}
		// OnSceneLoaded fires one frame later, after every branch above, so listeners see the
		// player and HUD already set up.
		Invoker.invokeLaterFrame (() => {
			EventManager.fire(ZCEvent.OnSceneLoaded.ToString(), scene, false);
		});
	}

	/// <summary>
	/// Resets the value when new mission loaded.
	/// </summary>
	private void ResetValueWhenNewMissionLoaded(){
		bulletHitHeadCount = 0;
		zombieDiedCount = 0;
	}

	public RectTransform getCanvasRect(){
		return canvasRect;
	}


	/// <summary>
	/// The checks are substring tests in a fixed order, so a name that holds two zombie names maps
	/// to the first one in this list.
	/// </summary>
	public ZCZombie GetZombie (string zombieName)
	{
		if (zombieName.Contains (ZCZombie.Creeper.ToString ())) {
			return ZCZombie.Creeper;
		} else if (zombieName.Contains (ZCZombie.Walker.ToString ())) {
			return ZCZombie.Walker;
		} else if (zombieName.Contains (ZCZombie.Skinner.ToString ())) {
			return ZCZombie.Skinner;
		} else if (zombieName.Contains (ZCZombie.Swat.ToString ())) {
			return ZCZombie.Swat;
		} else if (zombieName.Contains (ZCZombie.Boomer.ToString ())) {
			return ZCZombie.Boomer;
		} else if (zombieName.Contains (ZCZombie.Nemesis.ToString ())) {
			return ZCZombie.Nemesis;
		} else if (zombieName.Contains (ZCZombie.WhiteWidow.ToString ())) {
			return ZCZombie.WhiteWidow;
		}
		return ZCZombie.None;
	}

	internal void DrawZombieHitBlood (Vector3 position)
	{
		// A pooled blood effect goes back to the pool after 1 s; the pool was primed with 5 of
		// them on ResourceLoaded.
		GameObject goHitBlood = Pool.getGameObject (ResourceLoader.Ins.GetMiscResource (ZCResName.Fx_BulletHitBlood.ToString ()));
		goHitBlood.transform.position = position;
		Invoker.invoke ((gameObj) => {
			GameObject go = gameObj as GameObject;
			Pool.putBackInPool (ResourceLoader.Ins.GetMiscResource (ZCResName.Fx_BulletHitBlood.ToString ()), go);
		},1, goHitBlood); //second to init to pool
	}


	public bool CanPerformSlowMo (BaseZombie zombieHit)
	{
		//hp zero and last zombie
		if (zombieHit.GetCurrentHP () == 0 && WalkerSpawner.Ins.IsLastZombieOnMission ()) {
			return true;
		}

		return false;
	}

	public GunTechnicalProperties CreatePlayerGunProperties(GunConfigurator gunConfig)
	{
		//try get upgraded properties
		GunSave playerGunSave = PlayerSave.Ins.GetGunSave(gunConfig.gunName);
		GunTechnicalProperties gunTechProperties;
		//start from 1 star level
		if (playerGunSave.currentStarIdx == 0)
		{
			gunTechProperties = new GunTechnicalProperties(gunConfig.baseGunProperties);
		} else
		{
			//use upgraded especially damage
			gunTechProperties = gunConfig.GetUpgrade(playerGunSave.currentStarIdx - 1).Mul(gunConfig.baseGunProperties);
		}
		gunTechProperties.dmg *= Boosts.Ins.GetBoostDmg();
		gunTechProperties.fRate *= Boosts.Ins.GetBoostFireRate();
		return gunTechProperties;
	}

	public bool PerformSlowMo (BaseZombie zombieGetHit, HitInfo hitInfo, System.Action actionFinishSlowMo)
	{
		//last zombie
		if (WalkerSpawner.Ins.IsLastZombieOnMission ()) {
			this.player.ZoomOut ();
			//slow mo one!
			Transform barrelTrs = this.player.GetUsingGun ().transform.FindDeepChild ("Barrel");
			GameObject goGunspark = Instantiate (ResourceLoader.Ins.Load<Object> ("Fx/GunSpark", true)) as GameObject;
			goGunspark.transform.position = barrelTrs.position;		
			goGunspark.transform.forward = barrelTrs.forward;

			Invoker.invoke (() => {
				SoundPlayer.Ins.playSound (ZCSound.SlowMo_1.ToString (), false, false);
			}, 2);
			Invoker.invoke (() => {
				SoundPlayer.Ins.playSound (ZCSound.SlowMo_2.ToString (), false, false);
			}, 4);

			IngameHUD.Ins.EnableInput(false);
			IngameHUD.Ins.Hide (true);
			Invoker.invokeLaterFrame (() => {
				//hide current blood
				IngameHUD.Ins.ClearCameraBlood ();
			});

			//hide gun bullet
			BulletRenderer bulletRenderer = this.player.GetUsingGun ().gameObject.GetComponent<BulletRenderer> ();
			if (bulletRenderer != null) {
				bulletRenderer.HideOneBullet ();
			}
			//We use TimeScale to play Slowmo, so, we must scale up (speed up) and scale down target time (slow down)

			//dot the line via timescale
			Time.timeScale = 0.01f;
				



			//bullet
			GameObject goBullet = Instantiate (ResourceLoader.Ins.GetMiscResource (ZCResName.Bullet.ToString ())) as GameObject;
			SlowMoBullet smBullet = goBullet.GetComponent<SlowMoBullet> ();
			smBullet.Begin (player.GetBarrelPosition ());
			goBullet.transform.position = player.GetBarrelPosition ();
			goBullet.transform.LookAt (hitInfo.rayCastInfo.point);
			// The tween ignores the time scale so the bullet covers the distance in
			// SLOWMO_BULLET_FLYTIME real seconds while the rest of the game barely moves.
			LeanTween.move (goBullet, hitInfo.rayCastInfo.point, Configurator.Ins.SLOWMO_BULLET_FLYTIME)
				.setEaseInOutQuad ().setIgnoreTimeScale (true);
			
			//cam
			SlowMoCam slowMoCam = Camera.main.GetComponent<SlowMoCam> ();
			slowMoCam.SlowMo (hitInfo.rayCastInfo.point, goBullet.transform);


			smBullet.SetUpdateAction (() => {
				// The trail offset shrinks from 0.02 to 0 as the camera's t goes from 0 to 1.
				smBullet.SetTrailOffset (0.02f * (1 - slowMoCam.GetT ()));					
			});

			Invoker.invoke (() => {
				slowMoCam.StopSlowMo ();			
				Destroy (goBullet);
				// Time scale is restored before the finish callback runs, so that callback works
				// at normal speed.
				Time.timeScale = 1;
				actionFinishSlowMo.Invoke ();

				//zombie hit is far away, focus on it quickly before snap back
				if (hitInfo.rayCastInfo.distance >= 4f) {
					slowMoCam.StopSlowMoAndLookAt (hitInfo.rayCastInfo.collider.transform);
				}

				//cam
				Invoker.invoke (() => {
					//zoom back
					slowMoCam.SnapBack ();
					IngameHUD.Ins.Hide (false);
				}, Configurator.Ins.GetDestroyBodySec()-1);

			}, Configurator.Ins.SLOWMO_BULLET_FLYTIME);//wait for bullet to reach zombie



			return true;
		}

		return false;
	}

	internal Player GetPlayer ()
	{
		return player;
	}

	void Update ()
	{
#if UNITY_EDITOR
		if (Input.GetKeyDown(KeyCode.R))
		{
			PlayerSave.Ins.Reset();
			PlayerSave.Ins.Save();
			TopMenu.Ins.UpdateView();
		}
#endif
		// The flag is set elsewhere; it is read and cleared once per frame, and each time it gives
		// one bullet pack for free.
		if (GameUtils.bulletFlag)
		{
			GameUtils.bulletFlag = false;

			GunConfigurator gunConfig = Configurator.Ins.GetGunConfig(player.GetUsingGunName());
			GunSave gunSave = PlayerSave.Ins.GetGunSave(gunConfig.gunName);
			gunSave.currentBullet += gunConfig.bulletPack;
			IngameHUD.Ins.UpdateGunCurrentAmmo(gunSave.currentBullet);
			saveData = true;

			Adunion4Unity.Instance.Toast("Get a snap clip !");
		}
	}

	void OnOneSecond ()
	{
		long currentTime = Utils.GetSecondSineEpoch ();
		// Milestones are removed only from the front, so this relies on the list being in
		// ascending order; UI_ToTraining keeps that by appending now plus a fixed interval.
		while (PlayerSave.Ins.listTrainingMileStone.Count > 0) {
			if (PlayerSave.Ins.listTrainingMileStone[0] <= currentTime)
			{
				PlayerSave.Ins.listTrainingMileStone.RemoveAt(0);
				SchedulePlayerSave();
			} else {
				break;
			}
		}
	}
}
