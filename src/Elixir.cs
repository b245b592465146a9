/*
 * Elixirs are herb items whose rarity decides how many talent points they grant and which terrain
 * talents receive them. The constructor needs the place's six terrain weights. Init picks one or
 * two distinct terrain ids by those weights and spreads 2^(rare-1) points over them. Upgrade
 * rerolls everything one rarity higher.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Elixir : Itembasic
{
    /// <summary>
    /// talentIds and addCounts are parallel: addCounts[i] is the number of points for terrain id
    /// talentIds[i].
    /// </summary>
    [SerializeField] public List<int> talentIds = new List<int>();
    [SerializeField] public List<int> addCounts = new List<int>();
    private int[] placeboxwidgets;

    public override string name
    {
        get
        {
            string colorStr = ColorUtility.ToHtmlStringRGB(GlobleHelper.GetRareColor(rare));
            return "[" + colorStr +"]" + GlobleHelper.GetRareForeStr(rare) + "灵草[-]";
        }
    }

    public Elixir(int[] placeboxwidgets ,int rare = -1)
    {
        this.placeboxwidgets = placeboxwidgets;
        if (rare < 0)
        {
            rare =  GetRare();
        }
        Init(rare);
    }
    /// <summary>
    /// 升级自身
    /// </summary>
    public bool Upgrade()
    {
        // Rarity tops out at 6. Below that, both lists are emptied so Init does not append to the
        // old rolls.
        if (rare < 6)
        {
            talentIds.Clear();
            addCounts.Clear();
            Init(rare + 1);
            return true;
        }
        return false;
    }
    private void Init(int rare)
    {
        this.rare = rare;


        
        // Points double per rarity: rare 1 gives 1, rare 3 gives 4 and rare 6 gives 32.
        int addcount = (int)Mathf.Pow(2, rare-1); 
        int boxcount = UnityEngine.Random.Range(1, 3);
        List<int> tempboxIds = new List<int>() { 1, 2, 3, 4, 5 };
        // Indices 1 to 5 of the weights are read, each raised by 10 so that a terrain with weight
        // 0 can still be chosen.
        List<int> ratios = new List<int>() { placeboxwidgets[1]+10, placeboxwidgets[2] + 10, placeboxwidgets[3] + 10, placeboxwidgets[4] + 10, placeboxwidgets[5] + 10 };
        //从地区的概率随机
        for (int i= 0; i < boxcount;i++)
        {
            int weightRandId = GlobleHelper.GetWeightRandValueID(ratios.ToArray());
            talentIds.Add(tempboxIds[weightRandId]);
            addCounts.Add(0);
            // Removing the picked id and its weight together keeps the two lists aligned and stops
            // a terrain being picked twice.
            tempboxIds.RemoveAt(weightRandId);
            ratios.RemoveAt(weightRandId);
        }
        for (int i = 0; i < addcount; i++) {
            int weightRandId = UnityEngine.Random.Range(0, addCounts.Count);
            addCounts[weightRandId] += 1;
        }
        // With two terrains and a single point (rare 1), one entry stays at 0 and is dropped here;
        // i-- rechecks the entry that shifted into slot i.
        for (int i = 0; i < addCounts.Count; i++)
        {
            if (addCounts[i] == 0)
            {
                talentIds.RemoveAt(i);
                addCounts.RemoveAt(i);
                i--;
            }
        }
    }

    public static int GetRare()
    {
        // Chances are 0.5% for rare 6, 1.5% for rare 5, 8% for rare 4, 20% for rare 3, 30% for
        // rare 2 and 40% for rare 1.
        float value = UnityEngine.Random.value;
        if (value < 0.005f)
        {
            return 6;
        }
        if (value < 0.02f)
        {
            return 5;
        }
        if (value < 0.1f)
        {
            return 4;
        }
        if (value < 0.3f)
        {
            return 3;
        }
        if (value < 0.6f)
        {
            return 2;
        }
        return 1;
    }

    public void Use()
    {
    }
}
