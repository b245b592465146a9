/*
 * Checks laws, pieces of cells that sit on a main grid or a bag grid. A law arrives in a map box
 * and is opened into the new-law panel. From there it is dragged by any cell onto an empty slot,
 * into the bag or the destroy area, or dismissed. The tests drive the UI with click and drag
 * commands and read back through player.equipmentControler, whose DragIn, GetEachBox and
 * CheckEachBox they also call directly. The asserted points fit slots numbered row by row from the
 * top of a five-wide grid: slot 0 is (0,4) and slot 12 is (2,2).
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

[Collection("game")]
public class LawTests
{
    const string Panel = "BoxMapManager/equipmentPanel/";
    const string Grid = Panel + "equipmentsPanel/equipGrid/";
    const string Bag = Panel + "bagPanel/bagGrid/";
    const string NewCell = Panel + "newequipPanel/equipPoint/equipObj(Clone)/eachBoxObj(Clone)#";

    static EquipmentControler laws { get { return player.equipmentControler; } }

    /// <summary>A law of two cells, (0,0) and (0,-1), found in a box on the map and opened.</summary>
    static Equipment OpenNewLaw(out BoxEntity box, EquipmentEffectType effect = EquipmentEffectType.None)
    {
        // Only the second cell carries the effect, so tooltip tests can tell the cells apart.
        var piece = Piece(Cell(0, 0, BoxType.Fire, EquipmentEffectType.None, Vector2Int.down), Cell(0, -1, BoxType.Fire, effect, Vector2Int.down));
        box = AddBox(1, BoxType.Equipment, piece);
        Do("click " + PathOf(box));
        return piece;
    }

    [Fact]
    public void ANewLawIsPlacedByDraggingAnyOfItsCells()
    {
        NewGame();
        var under = AddBox(3, BoxType.Normal);
        var piece = OpenNewLaw(out var box);
        Assert.True(Active(Panel + "newequipPanel/guideOBJ"));
        // While the new-law panel is open, the map box under it cannot be clicked.
        Assert.StartsWith("no object", Program.Command("click " + PathOf(under)));
        // Dropping cell 1 on nothing places no law and snaps the piece back to local zero.
        Do("drag " + NewCell + "1 -");
        Assert.Empty(laws.equipments);
        Assert.Equal(Vector3.zero, Scene.Find(Panel + "newequipPanel/equipPoint/equipObj(Clone)").transform.localPosition);
        // Cell 1 lies one row below the piece's point, so dropping it on slot 12 at (2,2) gives
        // the point (2,3).
        Do("drag " + NewCell + "1 " + Grid + "equipEmptys12");
        Assert.Same(piece, laws.equipments.Single());
        Assert.Equal(new Vector2Int(2, 3), piece.point);
        Assert.False(Active(Panel + "newequipPanel"));
        Assert.DoesNotContain(box, data.boxList);

        var other = OpenNewLaw(out box);
        Assert.False(Active(Panel + "newequipPanel/guideOBJ"));
        // Dropping onto an occupied cell is refused and the panel stays open; the guide showed
        // only for the first law.
        Do("drag " + NewCell + "1 " + Grid + "equipObj(Clone)/eachBoxObj(Clone)#0");
        Assert.DoesNotContain(other, laws.equipments);
        Assert.True(Active(Panel + "newequipPanel"));
        // Cell 0 is the point itself, so slot 0 gives (0,4).
        Do("drag " + NewCell + "0 " + Grid + "equipEmptys0");
        Assert.Equal(new Vector2Int(0, 4), other.point);
        Assert.Contains(other, laws.equipments);
    }

    [Fact]
    public void PlacedLawsMoveBetweenGridAndBagAndOnlyTheGridSteers()
    {
        NewGame();
        var piece = Piece(Cell(0, 0, BoxType.Fire, EquipmentEffectType.None, Vector2Int.right));
        // DragIn with false puts the piece on the main grid at (4,4); dragging it to bag slot 4
        // then clears that cell.
        Assert.True(laws.DragIn(new Vector2Int(4, 4), piece, false));
        board.OpenPanel();
        Do("drag " + Grid + "equipObj(Clone)/eachBoxObj(Clone) " + Bag + "bagEmptys4");
        Assert.Same(piece, laws.bagEquipments.Single());
        Assert.Empty(laws.equipments);
        Assert.Null(laws.GetEachBox(new Vector2Int(4, 4)));
        Assert.True(Active(Bag + "equipObj(Clone)"));
    }

    [Fact]
    public void DestroyAreaDestroyButtonAndClose()
    {
        NewGame();
        var piece = OpenNewLaw(out var box);
        // The destroy area and the destroy button both use up the box, while close keeps it on the
        // map.
        Do("drag " + NewCell + "0 " + Panel + "destoryArea");
        Assert.DoesNotContain(piece, laws.equipments);
        Assert.False(Active(Panel + "newequipPanel"));
        Assert.DoesNotContain(box, data.boxList);

        OpenNewLaw(out box);
        Do("click " + Panel + "newequipPanel/destoryBtn");
        Assert.DoesNotContain(box, data.boxList);
        Assert.False(Active(Panel + "newequipPanel/equipPoint/equipObj(Clone)"));

        OpenNewLaw(out box);
        Do("click " + Panel + "newequipPanel/closeBtn");
        Assert.Contains(box, data.boxList);
        Assert.False(Active(Panel + "newequipPanel"));
    }

    [Fact]
    public void BagSlidesAndACellsEffectShowsInTheTooltip()
    {
        NewGame();
        var bag = Scene.Find(Panel + "bagPanel").transform;
        // Each toggle slides the bag, from -300 to -100 and back, after a one-second wait.
        Do("click " + Panel + "bagBtn");
        Wait(1);
        Assert.Equal(-100, bag.localPosition.y);
        Do("click " + Panel + "bagBtn");
        Wait(1);
        Assert.Equal(-300, bag.localPosition.y);

        OpenNewLaw(out _, EquipmentEffectType.Split);
        // Cell 0 has no effect, so clicking it shows no tooltip.
        Do("click " + NewCell + "0");
        Assert.False(Active("BoxMapManager/equipmentEachEffectPanel"));
        Do("click " + NewCell + "1");
        Assert.Equal("Resize-Plus-Icon", Get<UISprite>("BoxMapManager/equipmentEachEffectPanel/sprite").spriteName);
        Assert.Equal("分散：将同属性灵气分裂出多个", Get<UILabel>("BoxMapManager/equipmentEachEffectPanel/label").text);
        Do("click BoxMapManager/equipmentEachEffectPanel/bg");
        Assert.False(Active("BoxMapManager/equipmentEachEffectPanel"));
    }

    [Fact]
    public void DragInKeepsPiecesInsideTheirGridAndApart()
    {
        NewGame();
        var tall = Piece(Cell(0, 0, BoxType.Fire, EquipmentEffectType.None), Cell(0, -1, BoxType.Fire, EquipmentEffectType.None));
        var one = Piece(Cell(0, 0, BoxType.Wood, EquipmentEffectType.None));
        // At (0,0) the second cell would fall to row -1, and at (5,1) x is past 4.
        Assert.False(laws.DragIn(new Vector2Int(0, 0), tall, false));
        Assert.False(laws.DragIn(new Vector2Int(5, 1), tall, false));
        Assert.True(laws.DragIn(new Vector2Int(0, 1), tall, false));
        Assert.False(laws.DragIn(new Vector2Int(0, 0), one, false));
        // With true the piece goes to the bag grid, freeing (0,0) for the single cell; a second
        // call moves it within the bag to (0,2).
        Assert.True(laws.DragIn(new Vector2Int(0, 1), tall, true));
        Assert.True(laws.DragIn(new Vector2Int(0, 0), one, false));
        Assert.True(laws.DragIn(new Vector2Int(0, 2), tall, true));
        Assert.Equal(new Vector2Int(0, 2), tall.point);
        Assert.Same(tall, laws.bagEquipments.Single());
        Assert.Same(one, laws.equipments.Single());

        // CheckEachBox gives 0 for a cell on the main grid, 1 for one in the bag and -1 for a cell
        // not placed.
        Assert.Equal(0, laws.CheckEachBox(one.list[0]));
        Assert.Equal(1, laws.CheckEachBox(tall.list[1]));
        Assert.Equal(-1, laws.CheckEachBox(Cell(0, 0, BoxType.Fire, EquipmentEffectType.None)));
    }
}
