/*
 * Recipes are items the player fills by supplying energy of given terrain types. InitNeed sets
 * which ids are needed and how many units of each, and ReduceNeed lowers them. Once all reach
 * zero, TapJugle hands the stored elixir or equipment to the box map, if it has room, and raises a
 * completion event.
 */
using Excel2Json;
using System.Collections.Generic;
using UnityEngine;
using Utility;

[System.Serializable]
public class Recipe : Itembasic
{
    public RecipeType type;
    public Elixir elixir;
    public Equipment equipment;
    /// <summary>
    /// needBoxIds and needCounts are parallel: needCounts[i] units of id needBoxIds[i] are needed.
    /// </summary>
    public List<int> needBoxIds = new List<int>();
    public List<int> needCounts = new List<int>();
    public override string name {
        get {
            return Singleton<ConfigDataManager>.Instance.GetConfigData<LevelAttributeConfig>(level).name + (type == RecipeType.Elixir ? "丹方" : "器方");
        }
    }

    public bool isFinish
    {
        get
        {
            // The recipe is finished when the counts sum to zero or less; an empty recipe also
            // counts as finished.
            int needTotal = 0;
            for (int i = 0; i < needCounts.Count; i++)
            {
                needTotal+= needCounts[i];
            }
            return needTotal <= 0;
        }
    }

    /// <summary>
    /// Stores the level and the rarity, rolled when none is given; InitNeed is handed them again.
    /// </summary>
    public Recipe(RecipeType type, int level ,int rare = -1)
    {
        if (rare < 0)
        {
            rare = GetRare();
        }
        this.type = type;
        this.level = level;
        this.rare = rare;
    }

    /// <summary>
    /// Needed ids start from talentIds; elixirs need one id and equipment two or three. Elixirs
    /// need 5 to 20 units in total, equipment 25 to 39.
    /// </summary>
    public void InitNeed(List<int> talentIds,int level,int rare)
    {
        int total = 0;
        if (type == RecipeType.Elixir)
        {
            total = UnityEngine.Random.Range(5, 21);
        }
        else
        {
            total = UnityEngine.Random.Range(25, 40);
        }
        // For example, an elixir with talentIds [2, 4] keeps id 2, drops 4, and puts all its units
        // on id 2.
        needBoxIds = new List<int>(talentIds);
        List<int> others = new List<int>() { 1, 2, 3, 4, 5 };
        for (int i = 0; i < needBoxIds.Count; i++)
        {
            if (others.Contains(needBoxIds[i]))
            {
                others.Remove(needBoxIds[i]);
            }
        }
        int needboxcount = type == RecipeType.Elixir? 1 : UnityEngine.Random.Range(2 , 4);
        for (int i = 0; i < needboxcount; i++)
        {
            needCounts.Add(0);
            // Missing ids are filled from terrains not in talentIds, without repeats.
            if (i >= needBoxIds.Count)
            {
                int rand = UnityEngine.Random.Range(0, others.Count);
                needBoxIds.Add(others[rand]);
                others.RemoveAt(rand);
            }
        }
        for (int i= 0; i < needBoxIds.Count;i++)
        {
            // Trims ids beyond needboxcount; i-- rechecks the slot that the removal shifted.
            if (needboxcount <= i)
            {
                needBoxIds.RemoveAt(i);
                i--;
            }
        }
        for (int i = 0; i < total; i++)
        {
            needCounts[UnityEngine.Random.Range(0 , needCounts.Count)]++;
        }
    }

    public void ReduceNeed(int boxid , int count)
    {
        if (needBoxIds.Contains(boxid))
        {
            for (int i = 0; i < needBoxIds.Count; i++)
            {
                // Only entries still above zero are reduced, clamped at 0, with one RecipeAlter
                // event per changed entry.
                if (needBoxIds[i] == boxid && needCounts[i] > 0)
                {
                    needCounts[i] -= count;
                    if (needCounts[i] <= 0)
                    {
                        needCounts[i] = 0;
                    }
                    Singleton<EventManager>.Instance.DispatchEvent(EventID.RecipeAlter);
                }
            }
        }
    }

    public Itembasic FinishAndGetItem()
    {
        switch (type)
        {
            case RecipeType.Elixir:
                // Uses whichever item was assigned to elixir or equipment; the recipe does not
                // build it.
                SingletonMonoBehaviour<BoxMapManager>.Instance.AddBox(BoxType.Elixir, elixir);
                return elixir;
            case RecipeType.Equipment:
                SingletonMonoBehaviour<BoxMapManager>.Instance.AddBox(BoxType.Equipment, equipment);
                return equipment;
        }
        return null;
    }

    public static int GetRare()
    {
        // Chances are 1% for rare 6, 4% for rare 5, 10% for rare 4, 20% for rare 3, 25% for rare 2
        // and 40% for rare 1.
        float value = UnityEngine.Random.value;
        if (value < 0.01f)
        {
            return 6;
        }
        if (value < 0.05f)
        {
            return 5;
        }
        if (value < 0.15f)
        {
            return 4;
        }
        if (value < 0.35f)
        {
            return 3;
        }
        if (value < 0.6f)
        {
            return 2;
        }
        return 1;
    }
    public bool TapJugle()
    {
        // Returns false and does nothing while needs remain or the box map is full.
        if (isFinish && !SingletonMonoBehaviour<BoxMapManager>.Instance.isBoxFull)
        {
            FinishAndGetItem();
           Singleton<EventManager>.Instance.DispatchEvent(EventID.RecipeComplate, this);
            return true;
        }
        return false;
        
    }
}
