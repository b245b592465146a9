using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's laws: pieces placed in the law grid steer energy, pieces in the bag are kept. A piece
/// sits at its point, and each of its cells at point + pointVec2.
/// </summary>
[System.Serializable]
public class EquipmentControler
{
    /// <summary>
    /// Every piece fits in 5x5; the bag must be as wide as the law grid.
    /// </summary>
    public static int wx = 5;
    public static int wy = 5;
    public static int bagwx = 5;
    public static int bagwy = 5;

    public List<Equipment> equipments = new List<Equipment>();
    public List<Equipment> bagEquipments = new List<Equipment>();

    /// <summary>
    /// Places the piece with its origin at point, in the bag or the law grid, when every cell is inside
    /// that grid and on no other piece; it leaves the list it was in.
    /// </summary>
    public bool DragIn(Vector2Int point, Equipment equipment, bool isbag)
    {
        var list = isbag ? bagEquipments : equipments;
        int w = isbag ? bagwx : wx;
        int h = isbag ? bagwy : wy;
        foreach (var each in equipment.list)
        {
            var cell = point + each.pointVec2;
            if (cell.x < 0 || cell.y < 0 || cell.x >= w || cell.y >= h || Find(list, cell, equipment) != null)
            {
                return false;
            }
        }
        equipments.Remove(equipment);
        bagEquipments.Remove(equipment);
        list.Add(equipment);
        equipment.point = point;
        return true;
    }

    /// <summary>
    /// 0 for a cell of a piece in the law grid, 1 for one in the bag, -1 for a cell of no placed piece.
    /// </summary>
    public int CheckEachBox(EquipmentEachBox each)
    {
        if (equipments.Exists((equipment) => equipment.list.Contains(each)))
        {
            return 0;
        }
        if (bagEquipments.Exists((equipment) => equipment.list.Contains(each)))
        {
            return 1;
        }
        return -1;
    }

    public void RemoveEquip(Equipment equipment)
    {
        equipments.Remove(equipment);
        bagEquipments.Remove(equipment);
    }

    /// <summary>
    /// The cell of a law-grid piece at that point, or null.
    /// </summary>
    public EquipmentEachBox GetEachBox(Vector2Int point)
    {
        return Find(equipments, point, null);
    }

    private EquipmentEachBox Find(List<Equipment> list, Vector2Int point, Equipment skip)
    {
        foreach (var equipment in list)
        {
            if (equipment == skip)
            {
                continue;
            }
            foreach (var each in equipment.list)
            {
                if (equipment.point + each.pointVec2 == point)
                {
                    return each;
                }
            }
        }
        return null;
    }
}
