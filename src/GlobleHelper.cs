/*
 * Static helpers used across the game: level names built from LevelAttributeConfig data held by
 * ConfigDataManager, text forms of ulong time counters, a weighted random index, and id-to-colour
 * and rarity-to-label tables.
 */
using Excel2Json;
using UnityEngine;
using Utility;

public static class GlobleHelper
{
    public static string GetlastLevelName(int level,int smallLevel)
    {
        // Steps back one stage. Below stage 0 it moves to stage 0 of the previous level, not to
        // that level's last stage, e.g. (3, 0) gives the name for level 2, stage 0.
        smallLevel--;
        if (smallLevel<0)
        {
            smallLevel = 0;
            level--;
        }
        return GetLevelName(level, smallLevel);
    }

    public static string GetLevelName(int level,int smallLevel)
    {
        // twoMode holds when the LevelAttributeConfig table has more entries than level. It
        // chooses between four named stage suffixes and a numeric one.
        bool twoMode = Singleton<ConfigDataManager>.Instance.GetConfigDataDictionary<LevelAttributeConfig>().Count > level;
        string str = Singleton<ConfigDataManager>.Instance.GetConfigData<LevelAttributeConfig>(level).name;
        if (twoMode)
        {
            // Stage values outside 0 to 3 add no suffix.
            switch (smallLevel)
            {
                case 0:
                    str = str + "初阶";
                    break;
                case 1:
                    str = str + "中阶";
                    break;
                case 2:
                    str = str + "高阶";
                    break;
                case 3:
                    str = str + "瓶颈";
                    break;
                default:
                    break;
            }
        }
        else
        {
            // The stage is shown one-based here, e.g. smallLevel 2 appends 3 followed by 阶.
            str = str + (smallLevel + 1) + "阶";
        }
        return str;
    }

    public static string ToTimeString(this ulong l, bool ignoreSeason = true, bool addOneYear =true)
    {
        // One year is 60 units and one season 15 units, made of three 5-unit steps. For l = 137: y
        // = 2 + 1 = 3, d = 17 / 5 = 3, a = 1, the second season. With addOneYear false and l below
        // 60, y is 0 and no year text is added, so with the default ignoreSeason the result is an
        // empty string.
        ulong y = l / 60 + (ulong)(addOneYear?1:0);
        ulong d = l % 60 / 5;
        ulong a = d/3;
        string r = "";
        if (y > 0)
        {
            r+=string.Format("第{0}年 ",y);
        }
        if (!ignoreSeason)
        {
            switch (a)
            {
                case 0:
                    r += "春季";
                    break;
                case 1:
                    r += "夏季";
                    break;
                case 2:
                    r += "秋季";
                    break;
                case 3:
                    r += "冬季";
                    break;
            }
        }
        return r;
    }

    public static string ToTimeSimString(this ulong l)
    {
        // Uses a calendar of 3 days per month and 12 months per year, with a zero-based year and
        // one-based month and day. For l = 40 the result is 1/2/2.
        ulong yy = l / 3 / 12;
        ulong mm = l % 36 / 3 + 1;
        ulong dd = l % 3 + 1;
        string ds = yy.ToString("0") + "/" + mm.ToString("0") + "/" + dd.ToString("0");
        return ds;
    }

    //随机权重
    public static int GetWeightRandValueID(int[] weights)
    {
        float w = UnityEngine.Random.value;//获取随机X取值范围在0~1之间  
        int weight_sum = 0;
        for (int i = 0; i < weights.Length; i++)
        { 
            weight_sum += weights[i];
        }
        int weight_sum_temp = 0;
        for (int i = 0; i < weights.Length; i++)
        { 
            // Returns the first index whose running share of the total reaches w. For weights {1,
            // 3}, index 0 comes back when w ≤ 0.25, else index 1.
            if ((float)(weights[i] + weight_sum_temp) / weight_sum  >= w)
            { 
                return i;
            }
            else
            {
                weight_sum_temp += weights[i];
            }
        }
        // Reached for an empty array, or when the total is zero and every 0/0 comparison is NaN
        // and so false.
        return 0;
    }

    //值，的颜色
    public static Color GetBgColor(int id)
    {
        switch (id)
        {
            case 0:
                return new Color(0.64f, 0.64f, 0.64f);
            case 1:
                return new Color(0.15f, 0.6f, 0.1f);
            case 2:
                return new Color(1, 0.4f, 0.35f);
            case 3:
                return new Color(0.5f, 0.7f, 1);
            case 4:
                return new Color(0.6f, 0.5f, 0.3f);
            case 5:
                return new Color(0.8f, 0.8f, 0.1f);
            default:
                return Color.white;
        }
    }

    public static string GetTalentStr(int id)
    {
        // The hex colour from GetBgColor is wrapped in NGUI colour markup, [RRGGBB]text[-]. Ids
        // outside 1 to 5, including 0, give an empty string.
        string color = ColorUtility.ToHtmlStringRGB(GetBgColor(id));
        switch (id)
        {
            case 1:
                return "[" + color + "]木[-]";
            case 2:
                return "[" + color + "]火[-]";
            case 3:
                return "[" + color + "]水[-]";
            case 4:
                return "[" + color + "]土[-]";
            case 5:
                return "[" + color + "]金[-]";
            default:
                return "";
        }
    }
    //取出属性颜色
    public static Color GetColor(int id)
    {
        // Uses the same palette as GetBgColor except ids 1 and 5, which are brighter here.
        switch (id)
        {
            case 0:
                return new Color(0.64f, 0.64f, 0.64f);
            case 1:
                return new Color(0.4f, 0.9f, 0.4f);
            case 2:
                return new Color(1, 0.4f, 0.35f);
            case 3:
                return new Color(0.5f, 0.7f, 1);
            case 4:
                return new Color(0.6f, 0.5f, 0.3f);
            case 5:
                return Color.yellow;
            default:
                return Color.white;
        }
    }

    //取出物品越喜欢技能的颜色
    public static Color GetLikeAbilityColor(int id)
    {
        // Negative ids tint toward red and positive ids toward green, deeper as the magnitude
        // grows to 3. Zero and any other value give white.
        switch (id)
        {
            case -1:
                return new Color(1.0f, 0.8f, 0.8f);
            case -2:
                return new Color(1.0f, 0.5f, 0.5f);
            case -3:
                return new Color(1.0f, 0.3f, 0.3f);
            case 1:
                return new Color(0.8f, 1.0f, 0.8f);
            case 2:
                return new Color(0.7f, 1.0f, 0.6f);
            case 3:
                return new Color(0.5f, 1.0f, 0.4f);
            default:
                return Color.white;
        }
    }

    //稀有度
    public static Color GetRareColor(int rare)
    {
        // Rarities 2 to 6 each get their own colour. Anything else, including 0 and 1, falls back
        // to grey, matching the default label in GetRareForeStr.
        switch (rare)
        {
            case 6:
                return new Color(1, 0.36f, 0.22f);
            case 5:
                return new Color(1, 0.83f, 0.45f);
            case 4:
                return new Color(0.73f, 0.45f, 1);
            case 3:
                return new Color(0.45f, 0.88f, 1);
            case 2:
                return new Color(0.45f, 1, 0.45f);
            default:
                return new Color(0.5f, 0.5f, 0.5f);
        }
    }

    public static string GetRareForeStr(int rare)
    {
        switch (rare)
        {
            case 6:
                return "传说的";
            case 5:
                return "顶级的";
            case 4:
                return "罕见的";
            case 3:
                return "优质的";
            case 2:
                return "少有的";
            default:
                return "普通的";
        }
    }
}
