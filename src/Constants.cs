/// <summary>
/// Gathers the game's shared enumerations and one static value under one class, so other code names
/// resources, events, guns, sounds, zombies, items, languages, quests and hit limbs through nested
/// types. ZCEvent members are turned into strings with ToString and used as event keys with
/// EventManager, so renaming a member changes the key that senders and listeners must share. No
/// member has an explicit value, so each enum's underlying integers follow declaration order and
/// inserting or reordering members shifts them. QuestType and ArchievementType list the same
/// members but are separate types. minDistanceBeetweenCrossHaire is a public, writable static
/// float.
/// </summary>
public class Constants
{
	public enum ZCResName {
		Fx_BulletHitBlood,
		KSG_WithHand,
		M4A1_WithHand,
		M4A1VIP_WithHand,
		Glock_WithHand,
		P90_WithHand,
		AK47_WithHand,
		BulletLine,
		GunFlare,
		Walker,
		Skinner,
		Creeper,
		Swat,
		Boomer,
		Witcher,
		Nemesis,
		None,
		Bullet,
		Font_Common,
		BulletHole,
		LevelChoose,
		Fx_CameraBlood,
		GunInShop,
		P90VIP_WithHand,
		AK47VIP_WithHand,
		Font_Archen,
		Font_GoThic
	}
	public enum ZCEvent {
		GunHit,
		PlayerGetHit,
		ResourceLoaded,
		EndWave,
		OnMissionSuccess,
		ZombieDie,
		OnChooseLevel,
		UI_Click_GunInShop,
		ChangeLanguage,
		OnSceneLoaded,
		UI_Click_WeaponShop,
		UI_Click_Yes_BuyBoost,
		UI_Click_TopMenuBack,
		UI_Click_MissionInfo_Accept,
		UI_Click_Inventory_Change,
		UI_ToStoreScene,
		UI_Click_Yes_BuyItem,
		OnBulletOut,
		UI_Click_Fight,
		OnGunReloaded,
		ThrowGrenade,
		UseMedKit,
		BuyAmmo,
		BulletHitHead,
		UI_ToQuestScene,
		UI_ToTraining,
		OnBiaShowedDown,
		OnBiaGetHit,
		OnPressPause,
		OnPressSetting,
		RewardVideoAvailable,
		TestEvent,
		ToWordMapScene,
		TapjoyOpenChestComplete,
		TapjoyOfferWallComplete,
		OnMissionFailed,
		RankUp,
		AK47VIP_Reload,
		OnQuickPlay,
		TapjoyWatchVideoForTrainingComplete,
		ToArchievement,
		ToInviteFriendScene,
		OnChargedSuccess,
		OutOfAmmo,
		AmmoSufficent,
		FirstTimePlay,
	}
	public enum ZCGun {
		None,
		M4A1,
		AK47,
		Glock,
		KSG,
		P90,
		P90VIP,
		AK47VIP,
		M4A1VIP
	}

	public enum ZCSound {
		AK47_ReloadClipOut,
		AK47_ReloadClipIn,
		AK47_ReloadDeploy,
		P90_Fire,
		P90_ClipOut,
		P90_ClipIn,
		P90_Deploy,
		KSG_Fire,
		KSG_ReloadAfterShoot,
		KSG_PutBulletIn,
		M4A1_Fire,
		M4A1_Reload,
		M4A1_ReloadClipOut,
		M4A1_ReloadClipIn,
		M4A1_ReloadDeploy,
		Glock_Fire,
		Glock_ReloadClipOut,
		Glock_ReloadClipIn,
		Glock_ReloadDeploy,
		HorrorTheme1,
		HorrorSound1,
		SlowMo_1,
		SlowMo_2,
		HorrorTheme2,
		MainTheme,
		MainTheme2,
		GrenadeBoom,
		HeadShot,
		AK47_Fire,
		FireInTheHole,
		M4A1_GreLaunch,
		Intensity_Hard,
		Intensity_Medium,
		Boomer_Die,
		MissionAccomplished,
		MissionFailed,
		OpenChest,
		OnFight,
		ZombieDieNormal,
		ZombieDieByKSG,
		FemaleCilivianGetHit,
		ChooseWeapon,
		ZombieSpawn1,
		ZombieSpawn2,
		ZombieSpawn3,
		ZombieSpawn4,
		ZombieSpawnBoomer,
		OutOfAmmo,
	}
	public enum ZCZombie {
		None,
		Creeper,
		Walker,
		Skinner,
		Swat,
		Boomer,
		Nemesis,
		WhiteWidow,
		Witcher
	}

	public enum MissionType
	{
		None,
		ShootZombie,
		ShootDummy
	}

	public enum Item
	{
		Grenade, Medkit
	}

	public enum Error
	{
		NoInternetConnection,
		CanNotConnectToAdServer,
		Tapjoy_ContentNotAvailable,
		Tapjoy_ContentIsNotReady,
		None
	}

	public static float minDistanceBeetweenCrossHaire = 18;

	public enum LanguageName
	{
		TiengViet,
		English,
		ThaiLand,
		Info
	}

	public enum PlacementName
	{
		TapFreeGold,
		TapOpenChest,
		None
	}

	public enum Tapjoy_UserTapAction
	{
		TapFreeGold,
		TapOpenChest,
		TapWatchVideoForEnterTraining,
		None
	}

	public enum MoneyType
	{
		Gold, Cash
	}

	public enum ItemType
	{
		Item, Boost, Money
	}

	public enum BoostItem
	{
		InfiniteBullet, NoReload, X2Dollar, X2Exp, Damage, FireRate
	}

	public enum QuestType
	{
		InviteFriends, WinMission, HeadShot, DismemberArm, DismemberLeg, PlayTraining, UseGrenade,
		UseMedkit, Charge, UpgradeWeapon, WatchVideo
	}

	public enum ArchievementType
	{
		InviteFriends, WinMission, HeadShot, DismemberArm, DismemberLeg, PlayTraining, UseGrenade,
		UseMedkit, Charge, UpgradeWeapon, WatchVideo
	}

	public enum HitLimp {
		LeftHand, RightHand, LeftLeg, RightLeg, Head, Body, None
	}
}
