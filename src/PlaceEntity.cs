/*
 * A place is a map region rolled from the player's level. InitPlaceEntity picks a rarity, a set of
 * terrain types and their energy weights, stocks random elixirs and equipment, and names the
 * region after its strongest terrain. During play, GetBoxId draws box types from those weights,
 * GetItemEntity hands out and removes stored items, and FindEnemy may produce an enemy near the
 * place level.
 */
using Excel2Json;
using System;
using System.Collections.Generic;

[Serializable]
public class PlaceEntity
{
    public string placeName;
    public int goodPlaceLevel = 1;
    public int dangerLevel = 1;
    [UnityEngine.SerializeField] private int placeLevel;
    [UnityEngine.SerializeField]public List<Elixir> elixirList = new List<Elixir>();
    [UnityEngine.SerializeField] public List<Equipment> equipList = new List<Equipment>();
    /// <summary>
    /// Index 0 is plain energy and 1 to 5 are terrain types; on a fresh entity the weights add up
    /// to 100 after InitPlaceEntity.
    /// </summary>
    [UnityEngine.SerializeField] public int[] boxwidgets = new int[6];

    public int treasureCount
    {
        get
        {
            return elixirList.Count + equipList.Count;
        }
    }

    public static int GetRare()
    {
       // Chances are 0.5% for rare 6, 1.5% for rare 5, 8% for rare 4, 20% for rare 3, 30% for rare
       // 2 and 40% for rare 1.
       float value =  UnityEngine.Random.value;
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

    public void InitPlaceEntity(int playerLevel)
    {
        placeLevel = playerLevel;


        goodPlaceLevel = GetRare();
        float value = UnityEngine.Random.value;

        int terrainWeight = 0;
        int itemCount = 0;
        int boxTypeCount = 0;   
        // A higher rarity gives more terrain energy and more item rolls; only case 4 and up
        // can pick all five terrain types.
        switch (goodPlaceLevel)
        {
            case 1:
                terrainWeight = UnityEngine.Random.Range(30, 51);
                itemCount = 5;
                boxTypeCount = UnityEngine.Random.Range(2, 4);
                break;
            case 2:
                terrainWeight = UnityEngine.Random.Range(50, 71);
                itemCount = 8;
                boxTypeCount = UnityEngine.Random.Range(2, 5);
                break;
            case 3:
                terrainWeight = UnityEngine.Random.Range(70, 81);
                itemCount = 10;
                boxTypeCount = UnityEngine.Random.Range(1, 5);
                break;
            case 4:
                terrainWeight = UnityEngine.Random.Range(80, 91);
                itemCount = 15;
                boxTypeCount = UnityEngine.Random.Range(1, 6);
                break;
            case 5:
                terrainWeight = UnityEngine.Random.Range(90, 101);
                itemCount = 20;
                boxTypeCount = UnityEngine.Random.Range(1, 6);
                break;
            case 6:
                terrainWeight = 100;
                itemCount = 30;
                boxTypeCount = UnityEngine.Random.Range(1, 6);
                break;
        }
        List<int> tempBoxIdlist = new List<int>() {1,2,3,4,5};
        List<int> currPlaceIds = new List<int>();
        // Draws boxTypeCount distinct terrain ids out of 1 to 5.
        for (int i = 0; i < boxTypeCount; i++)
        {
            int rand = UnityEngine.Random.Range(0, tempBoxIdlist.Count);
            currPlaceIds.Add(tempBoxIdlist[rand]);
            tempBoxIdlist.RemoveAt(rand);
        }

        // Plain energy takes what terrain leaves; for example a terrainWeight of 60 gives index 0 a
        // weight of 40 and spreads the other 60 points one at a time over the chosen terrains.
        boxwidgets[0] = 100 - terrainWeight;
        for (int i = 0; i < terrainWeight; i++)
        {
            boxwidgets[currPlaceIds[UnityEngine.Random.Range(0,currPlaceIds.Count)]]++;
        }
        
        // Runs after the weights are set, because each Elixir reads boxwidgets when it is built.
        // Item level is playerLevel + 1 for 10% of rolls and playerLevel - 1 otherwise.
        for (int i = 0; i < itemCount; i++)
        {
            float valuei = UnityEngine.Random.value;
            Itembasic item ;
            if (valuei < 0.1f)
            {
               item =  GetItem(playerLevel + 1);
            }
            else if (valuei < 0.7f)
            {
                item = GetItem(playerLevel - 1);
            }
            else
            {
                item = GetItem(playerLevel - 1);
            }
            if (item is Elixir)
            {
                elixirList.Add(item as Elixir);
            }
            else if (item is Equipment)
            {
                equipList.Add(item as Equipment);
            }
        }
        SetPlaceName(currPlaceIds);
    }

    private void SetPlaceName(List<int> currtypes)
    {
        placeName = "";
        // Four or more terrain types make the place a town, whatever the weights.
        if (currtypes.Count >= 4)
        {
            placeName = "城镇";
            return;
        }
        int maxtype = 0;
        int maxcount = 0;
        // Keeps the first terrain with the largest weight, since a tie fails the strict
        // comparison. For example, ids 2 and 5 both at 30 give id 2 if it comes first in
        // currtypes.
        for (int i = 0; i < currtypes.Count; i++)
        {
            if (boxwidgets[currtypes[i]] > maxcount)
            {
                maxcount = boxwidgets[currtypes[i]];
                maxtype = currtypes[i];
            }
        }
        switch (maxtype)
        {
            case 1:
                placeName = "森林";
                break;
            case 2:
                placeName = "沙漠";
                break;
            case 3:
                placeName = "湖泊";
                break;
            case 4:
                placeName = "丘陵";
                break;
            case 5:
                placeName = "山脉";
                break;
        }
    }

    private Itembasic GetItem(int level)
    {
        // 40% of rolls give equipment at the given level. The rest give an elixir with a rolled
        // rarity and terrains drawn from this place's weights; the elixir does not use level.
        if(UnityEngine.Random.value < 0.4)
        {
            return new Equipment(level);
        }
        return new Elixir(boxwidgets);
    }

    public BoxType GetBoxId()
    {
        // Weighted draw over all six weights, with the index cast to BoxType.
        return (BoxType)GlobleHelper.GetWeightRandValueID(boxwidgets);
    }


    /// <summary>
    /// Picks a random stored item, from equipment only when onlyEquip is set, and removes it from
    /// its list.
    /// </summary>
    public Itembasic GetItemEntity(bool onlyEquip = false)
    {
        List<Itembasic> temp = new List<Itembasic>();

        if (!onlyEquip)
        {
            temp.AddRange(elixirList);
        }
        temp.AddRange(equipList);
        // With onlyEquip set and no equipment, this returns null, with no message if elixirs
        // remain.
        if (temp.Count == 0)
        {
            if (elixirList.Count == 0 && equipList.Count ==0 )
            {
                StoryPanel.Instance.AddLabel("[ff6666]该地区已经没有额外的灵草或法则了", 20);
            }
            return null;
        }
        int rand = UnityEngine.Random.Range(0, temp.Count);

        Itembasic entity = temp[rand];
        if (elixirList.Contains(entity as Elixir))
        {
            elixirList.Remove(entity as Elixir);
        }
        else if (equipList.Contains(entity as Equipment))
        {
            equipList.Remove(entity as Equipment);
        }
        if (elixirList.Count == 0 && equipList.Count == 0)
        {
            StoryPanel.Instance.AddLabel("[ff6666]该地区已经没有额外的灵草或法则了", 20);
        }
        return entity;
    }
    public EnemyEntity FindEnemy()
    {
        float value =  UnityEngine.Random.value;
        // Enemy chance is dangerLevel × 0.5%, so 0.5% at the default dangerLevel of 1.
        if (value < dangerLevel * 0.005f)
        {
            int levelOffset = 0;
            // Each offset gets a fresh roll: 10% one lower, else 10% one higher, else 1% two
            // lower, else 1% two higher, otherwise the place level itself.
            if (UnityEngine.Random.value < 0.1f)
            {
                levelOffset--;
            }
            else if (UnityEngine.Random.value < 0.1f)
            {
                levelOffset++;
            }
            else if (UnityEngine.Random.value < 0.01f)
            {
                levelOffset -= 2;
            }
            else if (UnityEngine.Random.value < 0.01f)
            {
                levelOffset += 2;
            }
            return new EnemyEntity(placeLevel + levelOffset);
        }
        return null;
    }
}
