/*
 * Plays the board through Play's static helpers and checks what the player sees: days filling the
 * map with boxes, experience and level-ups from collected energy, passing at level twelve, saving
 * on back and restoring on continue, and how law cells bend, fork, absorb or change energy falling
 * down a column. Each test starts a new game and runs simulated time with Wait before reading
 * results, because exp arrives only after a fall plays out. Sharing the "game" collection with
 * FrameworkTests keeps xUnit from running them in parallel over the same static state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

[Collection("game")]
public class BoardTests
{
    static readonly Vector2Int Down = Vector2Int.down, Left = Vector2Int.left, Right = Vector2Int.right;

    /// <summary>Experience that energy of this type gives when dropped at column x.</summary>
    static ulong Gain(int x, BoxType type, int times = 1)
    {
        // Taps the box directly, times times in the same column, then waits two seconds so every
        // fall has paid out; a level-up in that window resets exp, so the ulong difference wraps,
        // and LevelTwelvePassesTheGame ignores the result.
        var before = player.exp;
        for (int i = 0; i < times; i++) board.TapBox(new BoxEntity { x = x, type = type });
        Wait(2);
        return player.exp - before;
    }

    static void Law(params EquipmentEachBox[] cells)
    {
        // With false the piece lands in equipments, which BackSavesAndContinueRestoresTheBoard
        // reads back; true puts it in bagEquipments instead.
        Assert.True(player.equipmentControler.DragIn(Vector2Int.zero, Piece(cells), false));
    }

    static void NewBoard()
    {
        NewGame();
        // Fixed talents make gains predictable: below, plain energy pays 1, Wood 10, Fire 20 and
        // Water 30.
        player.talents = new[] { 10, 20, 30, 40, 50 };
    }

    [Fact]
    public void DaysSendBoxesUntilTheMapIsFullAndSaveEveryThirty()
    {
        NewGame(1);
        // The extra half second lets the thirtieth day land before gametime is read; twenty boxes
        // is the full map that AFullMapGetsNoBox checks.
        Wait(30.5f);
        Assert.Equal(30ul, data.gametime);
        Assert.Equal(20, data.boxList.Count);
        Assert.Equal(20, board.columns.Sum(c => c.GetComponentsInChildren<BoxUIObj>().Length));
        Assert.Equal(20, PlayerPrefsHelper.GetSafetyListKey<BoxEntity>(StorageMapTable.BoxList).Count);
        // A year is 60 days (ToTimeString(59) is still year one), so day 60 shows the second year.
        Wait(30);
        Assert.Contains(board.GetComponentsInChildren<UILabel>(), l => l.text == "第2年 ");
    }

    [Fact]
    public void CollectedEnergyGivesExpThenALevel()
    {
        NewBoard();
        var box = AddBox(2, BoxType.Normal);
        Do("click " + PathOf(box));
        Assert.DoesNotContain(box, data.boxList);
        Wait(2);
        Assert.Equal(1ul, player.exp);
        Assert.Equal("1/500", Get<UILabel>("BoxMapManager/propertiesPanel/levelSlider/expLabel").text);

        // At 499 of 500, a 20-exp fire box overshoots by 19, yet exp ends at 0, so the surplus is
        // not carried over.
        player.exp = player.maxExp - 1;
        Do("click " + PathOf(AddBox(0, BoxType.Fire)));
        Wait(2);
        Assert.Equal(1, player.level);
        Assert.Equal(0ul, player.exp);
        Assert.Contains("PlayerLevelUp|1", TalkingDataPlugin.events);
        Assert.Contains(board.GetComponentsInChildren<UILabel>(), l => l.text.EndsWith("境界提升了!"));
        Assert.True(Active("BoxMapManager/luesPanel"));
    }

    [Fact]
    public void LevelTwelvePassesTheGame()
    {
        NewBoard();
        int passed = MainSaveData.datas.Count;
        player.level = 11;
        player.exp = player.maxExp - 1;
        Gain(0, BoxType.Normal);
        Assert.Equal(12, player.level);
        Assert.Equal(passed + 1, MainSaveData.datas.Count);
        Assert.Contains("PassGame||time=0", TalkingDataPlugin.events);
    }

    [Fact]
    public void PropertiesFollowTheTalents()
    {
        NewBoard();
        player.AddTalent(new[] { 2, 0, 0, 0, 1 });
        Wait(1);
        Assert.Equal("12", Get<UILabel>("BoxMapManager/propertiesPanel/grid/boxes0/label").text);
        Assert.Equal("51", Get<UILabel>("BoxMapManager/propertiesPanel/grid/boxes4/label").text);
    }

    [Fact]
    public void StoryLinesPastEightLeaveOnceWhenLinesComeFast()
    {
        NewGame();
        var story = StoryPanel.Instance;
        while (story.list.Count < 9) story.AddLabel("a");
        Wait(0.3f);
        story.AddLabel("b");
        // Nine labels exceed the eight-line limit, and b and c arrive 0.3 s apart, so the newest
        // must land at list[0] and stay shown.
        Wait(0.3f);
        story.AddLabel("c");
        Wait(0.3f);
        Assert.Equal("c", story.list[0].text);
        Assert.True(story.list[0].gameObject.activeSelf);
    }

    [Fact]
    public void GuideShowsItsTwoSteps()
    {
        NewGame(1);
        Assert.True(Active("BoxMapManager/guidePanel/objs0"));
        Wait(11.5f);
        Assert.False(Active("BoxMapManager/guidePanel/objs0"));
        Assert.True(Active("BoxMapManager/guidePanel/objs1"));
        // The box chosen has a type ordered before Enemy, so it is never an enemy.
        Do("click BoxMapManager/newRecipePanel/retainBtn", "click " + PathOf(data.boxList.First(b => b.type < BoxType.Enemy)));
        Assert.False(Active("BoxMapManager/guidePanel/objs1"));
    }

    [Fact]
    public void BackSavesAndContinueRestoresTheBoard()
    {
        NewBoard();
        AddBox(3, BoxType.Water);
        Law(Cell(1, 1, BoxType.Fire, EquipmentEffectType.None, Down));
        player.exp = 7;
        data.gametime = 9;
        data.placeEntity = new PlaceEntity();
        data.placeEntity.InitPlaceEntity(6);
        Do("click BoxMapManager/backBtn");
        Assert.True(Active("StartPanel/continuBtn"));

        var saved = new PlayerBasicData();
        Assert.Equal(9ul, saved.gametime);
        Assert.Equal(7ul, saved.playerEntity.exp);
        Assert.Equal(BoxType.Water, saved.boxList.Single().type);
        Assert.Equal(new Vector2Int(1, 1), saved.playerEntity.equipmentControler.equipments.Single().list[0].pointVec2);
        saved.placeEntity.dangerLevel = 1000;
        Assert.InRange(saved.placeEntity.FindEnemy().level, 4, 8);

        Do("click StartPanel/continuBtn");
        Assert.Single(board.columns[3].GetComponentsInChildren<BoxUIObj>());
        Assert.Equal("7/500", Get<UILabel>("BoxMapManager/propertiesPanel/levelSlider/expLabel").text);
        Assert.True(Active("BoxMapManager/equipmentPanel/equipmentsPanel/equipGrid/equipObj(Clone)"));
    }

    [Fact]
    public void EnergyFallsStraightWithoutLawsAndIsLostAtASide()
    {
        NewBoard();
        Assert.Equal(1ul, Gain(1, BoxType.Normal));
        Assert.Equal(20ul, Gain(1, BoxType.Fire));
        // Column 4 is the last, so fire turned right leaves the map and pays 0, while wood falls
        // past the fire cell and keeps its 10.
        Law(Cell(4, 4, BoxType.Fire, EquipmentEffectType.None, Right));
        Assert.Equal(0ul, Gain(4, BoxType.Fire));
        Assert.Equal(10ul, Gain(4, BoxType.Wood));
    }

    [Fact]
    public void SplitForksAbsorbStopsAndACrossedCellPassesDown()
    {
        NewBoard();
        Law(Cell(2, 4, BoxType.Fire, EquipmentEffectType.Split, Down, Left),
            Cell(0, 4, BoxType.Water, EquipmentEffectType.Absorb),
            Cell(3, 4, BoxType.Wood, EquipmentEffectType.None, Right),
            Cell(4, 4, BoxType.Wood, EquipmentEffectType.None, Left));
        // Fire splits down and left at (2,4) and pays twice, 2 × 20; absorbed water still pays 30;
        // wood sent right meets a cell pointing back left and passes down once, paying 10.
        Assert.Equal(40ul, Gain(2, BoxType.Fire));
        Assert.Equal(30ul, Gain(0, BoxType.Water));
        Assert.Equal(10ul, Gain(3, BoxType.Wood));
        var absorbed = new BoxEntity { type = BoxType.Water };
        Assert.Null(player.equipmentControler.GetEachBox(new Vector2Int(0, 4)).AcrossBox(absorbed));
        Assert.True(absorbed.isAbsorb);
    }

    [Fact]
    public void ChangeTurnsPlainEnergyIntoTheCellsElementAtItsRate()
    {
        NewBoard();
        Law(Cell(2, 4, BoxType.Earth, EquipmentEffectType.Change, Down));
        player.talents[3] = 4;
        Random.InitState(7);
        // A changed box pays talents[3] = 4 against 1 for plain energy, so 75 changes out of 100
        // give 100 + 75 × 3 = 325, and (325 − 100) / 3 = 75; the fixed seed makes the count
        // repeatable.
        int changed = (int)(Gain(2, BoxType.Normal, 100) - 100) / 3;
        Assert.InRange(changed, 60, 90);
    }

    [Fact]
    public void AFullMapGetsNoBox()
    {
        NewBoard();
        // i % 5 puts four boxes in each of the five columns.
        for (int i = 0; i < 20; i++) data.boxList.Add(new BoxEntity { x = i % 5 });
        Assert.True(board.isBoxFull);
        board.DayRefresh();
        Assert.Equal(20, data.boxList.Count);
    }
}
