/*
 * Each time the screen is enabled, Refresh makes or reuses one row per configured achievement from
 * the template. It fills the row's name, level, progress and reward from the player's saved
 * progress and claimed level, and shows the claim button only when GameUtils reports a level
 * reached but not claimed. Claim pays that level's gold, raises claimedLevel, saves, updates the
 * top menu and refreshes the rows.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the configured achievements, one row each (named after its type), with the level reached and the
/// progress kept in PlayerSave.listArchievement; a reached level's reward is claimed once.
/// </summary>
public class ArchievementScene : MonoBehaviour
{
    public Transform container;
    public GameObject rowTemplate;

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        foreach (Configurator.ArchievementCfg cfg in Configurator.Ins.GetListArchievementCfg())
        {
            // Rows are reused by their type name, so the claim listener is added only when a row
            // is first made, not on every refresh.
            Transform row = container.Find(cfg.type.ToString());
            if (row == null)
            {
                row = Instantiate(rowTemplate, container).transform;
                row.name = cfg.type.ToString();
                row.gameObject.SetActive(true);
                // A per-row copy of the config is captured, so the listener always claims its own
                // achievement.
                Configurator.ArchievementCfg c = cfg;
                Utils.FindDeepChild(row, "btnClaim").GetComponent<Button>().onClick.AddListener(() => {
                    Claim(c);
                });
            }

            PlayerSave.ArchievementSave save = FindSave(cfg.type);
            int process = save == null ? 0 : save.process;
            int level = save == null ? 0 : save.claimedLevel;
            bool allClaimed = level >= cfg.countRequire.Count;
            // When every level is claimed, the last level is shown instead of indexing past the
            // list. With three requirements and claimedLevel 3, the row shows "Level 3/3" and
            // "Done". With claimedLevel 1, it shows "Level 2/3" against countRequire[1].
            int shown = allClaimed ? cfg.countRequire.Count - 1 : level;
            Utils.FindDeepChild(row, "Name").GetComponent<CText>().SetText(cfg.type.ToString(), true);
            Utils.FindDeepChild(row, "Level").GetComponent<CText>().SetText("Level {0}/{1}", (shown + 1) + string.Empty, cfg.countRequire.Count + string.Empty);
            Utils.FindDeepChild(row, "Progress").GetComponent<CText>().SetText(
                Mathf.Min(process, cfg.countRequire[shown]) + "/" + cfg.countRequire[shown], false);
            Utils.FindDeepChild(row, "Reward").GetComponent<CText>().SetText(allClaimed ? "Done" : cfg.rewardGold[shown] + " gold", false);
            Utils.FindDeepChild(row, "btnClaim").gameObject.SetActive(GameUtils.Ins.IsArchievementCompleteAndNotClaimed(cfg));
        }
    }

    PlayerSave.ArchievementSave FindSave(Constants.ArchievementType type)
    {
        return PlayerSave.Ins.listArchievement.Find(a => a.type == type);
    }

    void Claim(Configurator.ArchievementCfg cfg)
    {
        if (!GameUtils.Ins.IsArchievementCompleteAndNotClaimed(cfg))
        {
            return;
        }
        PlayerSave.ArchievementSave save = FindSave(cfg.type);
        // claimedLevel indexes the reward before it is raised. A first claim pays rewardGold[0]
        // and leaves claimedLevel at 1.
        PlayerSave.Ins.AddGold(cfg.rewardGold[save.claimedLevel]);
        save.claimedLevel++;
        PlayerSave.Ins.Save();
        TopMenu.Ins.UpdateView();
        Refresh();
    }
}
