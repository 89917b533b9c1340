/*
 * Counts gameplay events toward per-player quests and achievements held in PlayerSave. Each public
 * event method advances the matching quest through OnQuestMakeProgress and, for most events, the
 * matching achievement; each of these schedules a save. Quest lookups go through GetPlayerQuest.
 * On its first call per instance, it reconciles the saved quest list with the configured one, and
 * on every call it resets daily quests from another day. A single instance is created lazily on
 * first access to Ins.
 */
using System.Collections.Generic;
using UnityEngine;
using static Constants;


public class MissionHandler
{
    private static MissionHandler ins;
    public static MissionHandler Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new MissionHandler();
            }
            return ins;
        }
    }

    /// <summary>
    /// True after the first reconciliation in GetLastestPlayerQuest. Later calls return the saved
    /// list without comparing it to the config.
    /// </summary>
    private bool initPlayerQuest;
    public void OnHeadShot()
    {
        OnQuestMakeProgress(QuestType.HeadShot, 1);
        OnArchievementMakeProgress(ArchievementType.HeadShot);
    }

    public void OnDismemberArm()
    {
        OnQuestMakeProgress(QuestType.DismemberArm, 1);
        OnArchievementMakeProgress(ArchievementType.DismemberArm);
    }

    public void OnDisemberLeg()
    {
        OnQuestMakeProgress(QuestType.DismemberLeg, 1);
        OnArchievementMakeProgress(ArchievementType.DismemberLeg);
    }

    void OnArchievementMakeProgress(ArchievementType archievementType,int count = 1)
    {
        // Achievements have no target. An entry is created on the first event of its type and
        // afterwards only grows by count.
        PlayerSave.ArchievementSave p = FindPlayerArchievement(archievementType);
        if (p == null)
        {
            p = new PlayerSave.ArchievementSave();
            p.type = archievementType;
            PlayerSave.Ins.listArchievement.Add(p);
        }
        p.process += count;
        Controller.Ins.SchedulePlayerSave();
    }

    PlayerSave.ArchievementSave FindPlayerArchievement(ArchievementType type)
    {
		List<PlayerSave.ArchievementSave> listArchievement = PlayerSave.Ins.listArchievement;
        foreach (PlayerSave.ArchievementSave ar in listArchievement)
        {
            if (ar.type == type)
            {
                return ar;
            }
        }
        return null;
    }

    void OnQuestMakeProgress(QuestType questType, int count = 1)
    {
        List<QuestModel> listQuest = GetPlayerQuest();
        // Events for quest types absent from the reconciled list are ignored.
        QuestModel quest = FindQuest(listQuest, questType);
        if (quest == null)
        {
            return;
        }
        // Progress stops once the target is met, but one call can overshoot it: with countRequire
        // 5, currentCount 4 and count 3, the result is 7.
        if (!IsQuestComplete(quest))
        {
            quest.currentCount += count;
            Controller.Ins.SchedulePlayerSave();
        }
    }

    bool IsQuestComplete(QuestModel quest)
    {
        return quest.currentCount >= quest.countRequire;
    }

	QuestModel FindQuest(List<QuestModel> listQuest, QuestType questToFind)
    {
        foreach (QuestModel qm in listQuest)
        {
            if (qm.questType == questToFind)
            {
                return qm;
            }
        }
        return null;
    }

    public List<QuestModel> GetPlayerQuest()
    {
        List<QuestModel> playerQuest = GetLastestPlayerQuest();
        // A daily reset is saved at once with Save, while ordinary progress only schedules a save.
        bool anyDailyQuestChange = processExpiredDailyQuest(playerQuest);
        if (anyDailyQuestChange)
        {
            PlayerSave.Ins.Save();
        }
        return playerQuest;
    }

    internal void OnCompleteMission()
    {
        OnQuestMakeProgress(QuestType.WinMission, 1);
        OnArchievementMakeProgress(ArchievementType.WinMission);
    }

    bool processExpiredDailyQuest(List<QuestModel> listQuest)
    {
        bool foundExpiredDailyQuest = false;
        foreach (QuestModel qm in listQuest)
        {
            // Example: a daily quest with receiveDay 40 read on day 41 gets currentCount 0,
            // claimed false and receiveDay 41. Read again on day 41, it is left alone.
            if (qm.isDaily && qm.receiveDay != Utils.GetCurrentDayOfYear())
            {
                foundExpiredDailyQuest = true;
                qm.currentCount = 0;
                qm.claimed = false;
                qm.receiveDay = Utils.GetCurrentDayOfYear();
            }
        }
        return foundExpiredDailyQuest;
    }

    private List<QuestModel> GetLastestPlayerQuest()
    {
        if (initPlayerQuest)
			return PlayerSave.Ins.GetListQuest();
        initPlayerQuest = true;
        List<QuestModel> listQuestPlayer = PlayerSave.Ins.GetListQuest();
        List<QuestModel> listQuestCfg = Configurator.Ins.GetQuestCfg();
        List<QuestModel> playerQuestToRemove = new List<QuestModel>();
        // First pass: the flag stays true when no config entry has the same type, marking the
        // saved quest for removal. Removal waits until both passes finish so neither loop iterates
        // a list being changed.
        foreach (QuestModel playerQuest in listQuestPlayer)
        {
            bool findQuestCfgForPlayerQuest = true;
            for (int i = 0; i < listQuestCfg.Count; i++)
            {
                QuestModel cfg = listQuestCfg[i];
                if (playerQuest.questType == cfg.questType)
                {
                    findQuestCfgForPlayerQuest = false;
                    break;
                }
            }
            if (findQuestCfgForPlayerQuest)
            {
                playerQuestToRemove.Add(playerQuest);
            }
        }

        List<QuestModel> missingConfigQuest = new List<QuestModel>();
        // Second pass: config quests whose type the player lacks are collected. These config
        // objects are appended to the player's list as they are, so new quest types start with the
        // config's values.
        foreach (QuestModel cfgQuest in listQuestCfg)
        {
            bool findPlayerQuestForCfgQuest = true;
            for (int i = 0; i < listQuestPlayer.Count; i++)
            {
                QuestModel playerQuest = listQuestPlayer[i];
                if (playerQuest.questType == cfgQuest.questType)
                {
                    findPlayerQuestForCfgQuest = false;
                    break;
                }
            }
            if (findPlayerQuestForCfgQuest)
            {
                missingConfigQuest.Add(cfgQuest);
            }
        }

        foreach (QuestModel quest in playerQuestToRemove)
        {
            listQuestPlayer.Remove(quest);
        }

        foreach (QuestModel quest in missingConfigQuest)
        {
            listQuestPlayer.Add(quest);
        }
        return listQuestPlayer;
    }

    internal void UseMedkit()
    {
        OnQuestMakeProgress(QuestType.UseMedkit, 1);
        OnArchievementMakeProgress(ArchievementType.UseMedkit);
    }
    
    internal void UseGrenade()
    {
        OnQuestMakeProgress(QuestType.UseGrenade, 1);
        OnArchievementMakeProgress(ArchievementType.UseGrenade);
    }

    internal void OnPlayTraining()
    {
        OnQuestMakeProgress(QuestType.PlayTraining, 1);
        OnArchievementMakeProgress(ArchievementType.PlayTraining);
    }

    internal void UpgradeWeapon()
    {
        OnQuestMakeProgress(QuestType.UpgradeWeapon, 1);
        OnArchievementMakeProgress(ArchievementType.UpgradeWeapon);
    }

    /// <summary>
    /// Unlike the other events, inviting friends has no achievement. The whole count is applied to
    /// the quest and added to invitedFriendsCount.
    /// </summary>
    internal void OnInviteFriend(int count)
    {
        OnQuestMakeProgress(QuestType.InviteFriends, count);
        PlayerSave.Ins.invitedFriendsCount += count;
    }

    internal void OnCompleteIAPPurchase()
    {
        OnQuestMakeProgress(QuestType.Charge, 1);
        OnArchievementMakeProgress(ArchievementType.Charge);
    }

    /// <summary>
    /// Watching a video only advances the quest; no achievement is kept for it.
    /// </summary>
    public void OnWatchVideo()
    {
        OnQuestMakeProgress(QuestType.WatchVideo, 1);
    }
}
