/// <summary>
/// One villager of a level: found in this run, found in an earlier saved run, and the two combined.
/// </summary>
public class VillagerState
{
    public string villagerName;
    public int villagerID;
    public bool foundVillager;
    public bool savedFoundVillager;
    public bool foundVillagerState;
}
