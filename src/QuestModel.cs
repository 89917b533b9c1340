using UnityEngine;

/// <summary>
/// A quest row from the config; the player's copy keeps its progress in the save.
/// </summary>
[System.Serializable]
public class QuestModel
{
    public Constants.QuestType questType;
    public bool isDaily;
    public int countRequire;
    public int currentCount;
    public int receiveDay;
    public int rewardGold;
    public bool claimed;

    public QuestModel()
    {
    }

    public QuestModel(Constants.QuestType questType, bool isDaily, int countRequire, int rewardGold)
    {
        this.questType = questType;
        this.isDaily = isDaily;
        this.countRequire = countRequire;
        this.rewardGold = rewardGold;
    }
}
