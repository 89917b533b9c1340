/*
 * Builds one row per player quest under the container each time the scene is enabled, reusing any
 * row whose name matches the quest type, and fills in its name, capped progress, reward and claim
 * state. A row's claim button calls Claim with that row's type. Claim checks that the quest is
 * finished and unclaimed, pays the gold, marks the quest claimed, saves, and then redraws the top
 * menu and the rows.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the player's quests (MissionHandler.GetPlayerQuest), one row each named after its type, with the
/// progress; a finished quest's reward is claimed once.
/// </summary>
public class QuestScene : MonoBehaviour
{
    public Transform container;
    public GameObject rowTemplate;

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        foreach (QuestModel q in MissionHandler.Ins.GetPlayerQuest())
        {
            // Rows are matched by name, so a quest type keeps its row across refreshes and gets
            // its click listener only once, when the row is first made.
            Transform row = container.Find(q.questType.ToString());
            if (row == null)
            {
                row = Instantiate(rowTemplate, container).transform;
                row.name = q.questType.ToString();
                row.gameObject.SetActive(true);
                // The handler captures the type, not the quest, and Claim looks the quest up again
                // at click time.
                Constants.QuestType type = q.questType;
                Utils.FindDeepChild(row, "btnClaim").GetComponent<Button>().onClick.AddListener(() => {
                    Claim(type);
                });
            }

            Utils.FindDeepChild(row, "Name").GetComponent<CText>().SetText(q.questType + (q.isDaily ? " (daily)" : string.Empty), true);
            Utils.FindDeepChild(row, "Progress").GetComponent<CText>().SetText(
                Mathf.Min(q.currentCount, q.countRequire) + "/" + q.countRequire, false);
            Utils.FindDeepChild(row, "Reward").GetComponent<CText>().SetText(q.rewardGold + " gold", false);
            Utils.FindDeepChild(row, "btnClaim").gameObject.SetActive(GameUtils.Ins.IsQuestFinishedButNotClaimed(q));
            Utils.FindDeepChild(row, "Claimed").gameObject.SetActive(q.claimed);
        }
    }

    void Claim(Constants.QuestType type)
    {
        QuestModel q = MissionHandler.Ins.GetPlayerQuest().Find(m => m.questType == type);
        // The state is checked again at the click, so the reward is paid once even if the button
        // is still showing.
        if (!GameUtils.Ins.IsQuestFinishedButNotClaimed(q))
        {
            return;
        }
        PlayerSave.Ins.AddGold(q.rewardGold);
        q.claimed = true;
        PlayerSave.Ins.Save();
        TopMenu.Ins.UpdateView();
        Refresh();
    }
}
