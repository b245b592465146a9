// The game as the host runs it, once for the whole test run: the scene loaded, frames at the host's
// step, commands typed as a player types them, and a save file of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

public class GameFixture
{
    /// <summary>The screen as the game first showed it.</summary>
    public static string startScreen;

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid() + ".json"));
        Scene.Load();
        Program.Run(1);
        startScreen = Program.Show();
    }
}

public static class Play
{
    public static BoxMapManager board { get { return Utility.SingletonMonoBehaviour<BoxMapManager>.Instance; } }
    public static PlayerDateConfig data { get { return PlayerDateConfig.currData; } }
    public static PlayerEntity player { get { return PlayerEntity.instanse; } }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            var answer = Program.Command(command);
            Assert.False(answer.StartsWith("no "), answer);
        }
    }

    public static void Wait(float seconds)
    {
        Program.Run(seconds);
    }

    public static T Get<T>(string path)
    {
        return Scene.Find(path).GetComponent<T>();
    }

    public static bool Active(string path)
    {
        var go = Scene.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// A new game from the start panel, confirming over an old save, after answering what is open as a
    /// player would; the day clock is slowed so that tests choose the days.
    /// </summary>
    public static void NewGame(float dayTime = 1000)
    {
        foreach (var answer in new[] { "PopupPanel/popupMassage/cancelBtn", "BoxMapManager/equipmentEachEffectPanel/bg", "BoxMapManager/luesPanel/comfirmBtn",
            "BoxMapManager/newElixirPanel/retainBtn", "BoxMapManager/equipmentPanel/newequipPanel/closeBtn", "BoxMapManager/newRecipePanel/retainBtn", "BoxMapManager/newPlacePanel/retainBtn" })
        {
            if (Active(answer)) Do("click " + answer);
        }
        if (board.gameObject.activeSelf) Do("click BoxMapManager/backBtn");
        Do("click StartPanel/startBtn");
        if (Active("PopupPanel/popupMassage")) Do("click PopupPanel/popupMassage/confrimBtn");
        board.dayTime = dayTime;
        Wait(0.1f);
    }

    /// <summary>A map box of that type in column x.</summary>
    public static BoxEntity AddBox(int x, BoxType type, object item = null)
    {
        var box = new BoxEntity { x = x, type = type, elixir = item as Elixir, equipment = item as Equipment, enemy = item as EnemyEntity };
        data.boxList.Add(box);
        board.OpenPanel();
        return box;
    }

    public static string PathOf(BoxEntity box)
    {
        foreach (var obj in board.GetComponentsInChildren<BoxUIObj>())
        {
            if (obj.entity == box) return Scene.PathOf(obj.gameObject);
        }
        return null;
    }

    /// <summary>A law cell at (x, y) of its piece, steering energy of its type along fingers.</summary>
    public static EquipmentEachBox Cell(int x, int y, BoxType type, EquipmentEffectType effect, params Vector2Int[] fingers)
    {
        var each = new EquipmentEachBox(new Vector2Int(x, y), Vector2Int.zero, type, false, true, false, 1);
        each.effectType = effect;
        each.fingerVec2s = new System.Collections.Generic.List<Vector2Int>(fingers);
        return each;
    }

    public static Equipment Piece(params EquipmentEachBox[] cells)
    {
        var piece = new Equipment(1, 1);
        piece.list = new System.Collections.Generic.List<EquipmentEachBox>(cells);
        return piece;
    }
}
