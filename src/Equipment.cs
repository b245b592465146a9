/*
 * Equipment items are chains of cells that share one terrain type, each cell listing the
 * directions energy leaves by, built as a random walk from the origin. Init maps rarity to a cell
 * count and an effect budget. GetNewEquipmentEach then places the cells into list recursively,
 * backing up when a step would land on a taken position. Each EquipmentEachBox picks its exits
 * when constructed and, at the end of the chain, may get a Split or Absorb effect. During play,
 * AcrossBox tells a passing box of energy which directions it moves on, or marks it absorbed.
 */
using System.Collections.Generic;

[System.Serializable]
public class Equipment : Itembasic
{
    public UnityEngine.Vector2Int point;
    /// <summary>
    /// Placed cells in walk order; the last element is the current tip of the chain.
    /// </summary>
    [UnityEngine.SerializeField] public List<EquipmentEachBox> list = new List<EquipmentEachBox>();
    /// <summary>
    /// Rarities 2 to 6 get their own prefix; 1 and any other value fall to the default.
    /// </summary>
    public static string GetRareForeStr(int rare)
    {
        switch (rare)
        {
            case 6:
                return "完美的";
            case 5:
                return "顶级的";
            case 4:
                return "罕见的";
            case 3:
                return "优秀的";
            case 2:
                return "少有的";
            default:
                return "普通的";
        }
    }

    public override string name
    {
        get
        {
            string colorStr = UnityEngine.ColorUtility.ToHtmlStringRGB(GlobleHelper.GetRareColor(rare));
            // Wrapped in an NGUI colour tag [RRGGBB]...[-] using the rarity colour.
            return "[" + colorStr + "]" + GetRareForeStr(rare) + "法则[-]";
        }
    }

    /// <summary>
    /// A negative rarity means one is rolled with GetRare; level is stored as given.
    /// </summary>
    public Equipment(int level, int rare =  -1)
    {
        if (rare < 0)
        {
            rare = GetRare();
        }
        Init(level, rare);
    }

    public void Init(int level , int rare )
    {
        this.level = level;
        this.rare = rare;
        // Rarity 6 gives 2 cells and 1 effect, 5 gives 3 and 1, 4 gives 4 and 1. Rarities 3, 2 and
        // 1 give 3, 4 and 5 cells with no effect. Any other rarity leaves list empty.
        switch (rare)
        {
            case 6:
                GetNewEquipmentEach(2, 1, null,rare);
                break;
            case 5:
                GetNewEquipmentEach(3, 1, null,rare);
                break;
            case 4:
                GetNewEquipmentEach(4, 1, null,rare);
                break;
            case 3:
                GetNewEquipmentEach(3, 0, null,rare);
                break;
            case 2:
                GetNewEquipmentEach(4, 0, null,rare);
                break;
            case 1:
                GetNewEquipmentEach(5, 0, null,rare);
                break;
        }
    }

    public static int GetRare()
    {
        // Chances are 2% for rare 6, 3% for rare 5, 10% for rare 4, 20% for rare 3, 25% for rare 2
        // and 40% for rare 1.
        float value = UnityEngine.Random.value;
        if (value < 0.02f)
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

    /// <summary>
    /// Places one cell per call and recurses with the remaining count, so lastCount bounds the
    /// chain length. Passing null starts the chain at the origin; any other box is the cell to
    /// extend from.
    /// </summary>
    public void GetNewEquipmentEach(int lastCount, int lasteffect, EquipmentEachBox equipmentEachBox, int rare)
    {
        if (lastCount <= 0)
        {
            return;
        }
        // Only the first cell rolls a type from 0 to 5. Later cells copy the type of the cell they
        // extend, so the whole chain has one type.
        int nextBoxTypeInt = equipmentEachBox == null ? UnityEngine.Random.Range(0, 6) : (int)equipmentEachBox.boxType;

        bool haveEffect = false;
        // An effect can only go on the cell placed when exactly one remains, which is the end
        // cell.
        if (lasteffect>0 && lastCount == 1)
        {
            lasteffect--;
            haveEffect = true;
        }
        lastCount--;
        EquipmentEachBox newEquipmentEachBox = null;
        if (equipmentEachBox == null)
        {
            newEquipmentEachBox = new EquipmentEachBox(UnityEngine.Vector2Int.zero, UnityEngine.Vector2Int.zero, (BoxType)nextBoxTypeInt, haveEffect, lastCount == 0, true,rare);
        }
        else
        {
            // The step is one of the previous cell's exits, chosen at random and added to its
            // position.
            UnityEngine.Vector2Int fingerIn = equipmentEachBox.fingerVec2s[UnityEngine.Random.Range(0, equipmentEachBox.fingerVec2s.Count)];
            UnityEngine.Vector2Int pointVec2 = equipmentEachBox.pointVec2 + fingerIn;
            foreach (EquipmentEachBox placed in list)
            {
                // Landing on a taken position undoes the previous cell instead of placing this
                // one.
                if (placed.pointVec2 == pointVec2)
                {
                    list.Remove(equipmentEachBox);
                    // This adds back the cell just counted plus the removed cell. With 2 left on
                    // entry, lastCount went to 1 and now becomes 3 before the walk resumes.
                    lastCount += 2;
                    // The removed cell holds an effect only if its type is not Change, so its
                    // budget is returned, as is this cell's budget if it was about to get one.
                    if (equipmentEachBox.effectType != EquipmentEffectType.Change)
                    {
                        lasteffect++;
                    }
                    if (haveEffect)
                    {
                        lasteffect++;
                    }
                     // Resumes from the cell now last in list; returning right away means the
                     // foreach is not continued over the altered list.
                     GetNewEquipmentEach(lastCount, lasteffect, list[list.Count - 1],rare);
                    return;
                }
            }
            // isEnd is true when this was the last cell to place, which lets its constructor give
            // it diagonal exits and an effect.
            newEquipmentEachBox = new EquipmentEachBox(pointVec2, fingerIn, (BoxType)nextBoxTypeInt, haveEffect, lastCount == 0, false ,rare);
        }
        list.Add(newEquipmentEachBox);
        GetNewEquipmentEach(lastCount, lasteffect, newEquipmentEachBox, rare);
    }
}

/// <summary>
/// One cell of an equipment chain: its grid position, terrain type, effect and exit directions.
/// </summary>
[System.Serializable]
public class EquipmentEachBox
{
    public UnityEngine.Vector2Int pointVec2;
    public BoxType boxType;
    public EquipmentEffectType effectType;
    /// <summary>
    /// Holds one exit by default, two or three for Split, and none for Absorb.
    /// </summary>
    [UnityEngine.SerializeField] public List<UnityEngine.Vector2Int> fingerVec2s = new List<UnityEngine.Vector2Int>();
    public bool isEnd;
    public EquipmentEachBox(UnityEngine.Vector2Int pointVec2, UnityEngine.Vector2Int fingerIn, BoxType boxType, bool haveEffect, bool isEnd, bool isStart,int rare)
    {
        this.pointVec2 = pointVec2;
        this.boxType = boxType;
        this.isEnd = isEnd;

        List<UnityEngine.Vector2Int> selectVectors = new List<UnityEngine.Vector2Int>();
        // End cells may exit in seven directions including diagonals; inner cells only go down,
        // left or right.
        if (isEnd)
        {
            selectVectors = new List<UnityEngine.Vector2Int> {
                UnityEngine.Vector2Int.down, UnityEngine.Vector2Int.left,   UnityEngine.Vector2Int.one, UnityEngine.Vector2Int.right,
                 new UnityEngine.Vector2Int(1,-1), new UnityEngine.Vector2Int(-1,1) , new UnityEngine.Vector2Int(-1,-1)
            };
        }
        else
        {
            selectVectors = new List<UnityEngine.Vector2Int> { UnityEngine.Vector2Int.down, UnityEngine.Vector2Int.left, UnityEngine.Vector2Int.right };
            // Inner cells at x 2 or more cannot turn right and at -2 or less cannot turn left;
            // below y -2 they lose down.
            if (pointVec2.x >= 2)
            {
                selectVectors.Remove(UnityEngine.Vector2Int.right);
            }
            else if (pointVec2.x <= -2)
            {
                selectVectors.Remove(UnityEngine.Vector2Int.left);
            }
            if (pointVec2.y > 2)
            {
                selectVectors.Remove(UnityEngine.Vector2Int.up);
            }
            else if (pointVec2.y < -2)
            {
                selectVectors.Remove(UnityEngine.Vector2Int.down);
            }
        }
        // The walk reached this cell along fingerIn, so its reverse is removed to stop an exit
        // straight back. For the start cell it is zero and nothing is removed.
        fingerIn = -fingerIn;
        if (selectVectors.Contains(fingerIn))
        {
            selectVectors.Remove(fingerIn);
        }
        fingerVec2s.Add(selectVectors[UnityEngine.Random.Range(0, selectVectors.Count)]);

        effectType = EquipmentEffectType.Change;
        // Only end cells given an effect roll one, and only rarities 4 to 6 have tables; all other
        // cells keep Change.
        if (haveEffect & isEnd)
        {
            switch (rare)
            {
                case 4:
                    effectType = (EquipmentEffectType)GlobleHelper.GetWeightRandValueID(rare4_Weights);
                    break;
                case 5:
                    effectType = (EquipmentEffectType)GlobleHelper.GetWeightRandValueID(rare5_Weights);
                    break;
                case 6:
                    effectType = (EquipmentEffectType)GlobleHelper.GetWeightRandValueID(rare6_Weights);
                    break;
            }
            // A Normal cell cannot Absorb, so that roll becomes Split.
            if (boxType == BoxType.Normal && effectType == EquipmentEffectType.Absorb)
            {
                effectType = EquipmentEffectType.Split;
            }
            if (effectType == EquipmentEffectType.Split)
            {
                // A split picks 2 or 3 different exits from the remaining options.
                int count = UnityEngine.Random.value < 0.9f ? 2 : 3;
                // The single default exit is replaced by distinct picks from what remains of
                // selectVectors, which already excludes the reverse direction.
                fingerVec2s.Clear();
                for (int i = 0; i < count; i++)
                {
                    int weightRandId = UnityEngine.Random.Range(0, selectVectors.Count);
                    fingerVec2s.Add(selectVectors[weightRandId]);
                    selectVectors.RemoveAt(weightRandId);
                }
            }
            if (effectType == EquipmentEffectType.Absorb)
            {
                fingerVec2s.Clear();
            }
        }
    }

    /// <summary>
    /// Each index is cast to an EquipmentEffectType by the constructor; all three rarities share
    /// the same weights.
    /// </summary>
    public static int[] rare4_Weights = new int[] { 0, 0, 1, 1 };//转化 分散...
    public static int[] rare5_Weights = new int[] { 0, 0, 1, 1 };
    public static int[] rare6_Weights = new int[] { 0, 0, 1, 1 };
    /// <summary>
    /// Called when a box of energy crosses this cell. Returns the directions it moves on, or null
    /// when it is absorbed. The box records every cell it has crossed.
    /// </summary>
    public List<UnityEngine.Vector2Int> AcrossBox(BoxEntity boxEntity)
    {
        // A box that crossed this cell before just goes down, so it cannot pass through the same
        // cell twice.
        if (boxEntity.crossEquipmentList.Contains(this))
        {
            List<UnityEngine.Vector2Int> vector2s = new List<UnityEngine.Vector2Int>();
            vector2s.Add(UnityEngine.Vector2Int.down);
            return vector2s;
        }
        boxEntity.crossEquipmentList.Add(this);
        if (effectType == EquipmentEffectType.Change)
        {
            // Change turns plain energy into this cell's terrain, or from a plain cell turns a
            // terrain box (up to Metal) plain, each at Change_Value percent.
            if (boxType!= BoxType.Normal && boxEntity.type == BoxType.Normal && UnityEngine.Random.value*100 < Change_Value)
            {
                boxEntity.type = boxType;
            }
            else if (boxType == BoxType.Normal && boxEntity.type <= BoxType.Metal && UnityEngine.Random.value * 100 < Change_Value)
            {
                boxEntity.type = boxType;
            }
        }
        // Absorb only takes boxes of the cell's type; it flags the box and gives no direction.
        if (effectType == EquipmentEffectType.Absorb && boxEntity.type == boxType)
        {
            boxEntity.isAbsorb = true;
            return null;
        }
        // A matching box follows the cell. Split sends it along every exit, handing back this
        // cell's own list; other effects pick one exit at random.
        if (boxEntity.type == boxType)
        {
            if (effectType == EquipmentEffectType.Split)
            {
                return fingerVec2s;
            }
            else
            {
                List<UnityEngine.Vector2Int> vector2s = new List<UnityEngine.Vector2Int>();
                vector2s.Add(fingerVec2s[UnityEngine.Random.Range(0, fingerVec2s.Count)]);
                return vector2s;
            }
        }
        List<UnityEngine.Vector2Int> vector2s2 = new List<UnityEngine.Vector2Int>();
        vector2s2.Add(UnityEngine.Vector2Int.down);
        return vector2s2;
    }

    /// <summary>
    /// Player-facing text for an effect. Change inserts Change_Value, and its wording differs for
    /// Normal cells, which turn typed energy plain.
    /// </summary>
    public static string GetEffectDes(EquipmentEffectType type , BoxType boxType)
    {
        switch (type)
        {
            case EquipmentEffectType.Change:
               if (boxType == BoxType.Normal)  return string.Format("转化：{0}%概率将有属性灵气转换成无属性灵气", Change_Value);
                else return string.Format("转化：{0}%概率将无属性灵气转换成对应的属性灵气", Change_Value);
            case EquipmentEffectType.Split:
                return "分散：将同属性灵气分裂出多个";
            case EquipmentEffectType.Absorb:
                return "吸收：直接吸收的经过同属性灵气";
            default:
                return "";
        }
    }



    private static int LuckGetAward_Value = 10;
    private static int Compass_Value = 10;
    /// <summary>
    /// Percent chance used by Change in AcrossBox and shown by GetEffectDes.
    /// </summary>
    private static int Change_Value = 75;
}
