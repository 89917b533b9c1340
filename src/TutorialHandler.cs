/// <summary>
/// The tutorial runs until the new player has finished the first mission.
/// </summary>
public class TutorialHandler
{
    static TutorialHandler ins;
    public static TutorialHandler Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new TutorialHandler();
            }
            return ins;
        }
    }

    public bool IsTutorialAvailable()
    {
        return !PlayerSave.Ins.listFinishedMissionsIdx.Contains(0);
    }
}
