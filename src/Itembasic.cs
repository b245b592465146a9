/*
 * Base for items: rarity, level (default 5) and a name that subclasses override. Both colours come
 * from the level's config row, looked up again on each access.
 */
using Excel2Json;

public class Itembasic
{
    public int rare;
    public int level = 5;
    public virtual string name
    {
        get;
    }
    public UnityEngine.Color topColor
    {
        get
        {
            return NGUIText.ParseColor(currLevelConfig.color[0]);
        }
    }
    public UnityEngine.Color downColor
    {
        get
        {
            return NGUIText.ParseColor(currLevelConfig.color[1]);
        }
    }
    public LevelAttributeConfig currLevelConfig
    {
        get
        {
            return Utility.Singleton<ConfigDataManager>.Instance.GetConfigData<LevelAttributeConfig>(level);
        }
    }
}
