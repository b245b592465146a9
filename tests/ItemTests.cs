/*
 * Drives the game through the shared Play helpers to check herbs, rank-ups, recipes, regions and
 * enemies. Each test starts a game with NewGame, places boxes or waits for offers, clicks UI
 * paths, then asserts on the player, the board and the saved data. Membership of xUnit's "game"
 * collection runs these tests one at a time with the other game tests, so each one builds its own
 * state before acting. Herb, LevelUp, Offered and StoryHas are small builders and probes shared by
 * the tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

[Collection("game")]
public class ItemTests
{
    const string Lues = "BoxMapManager/luesPanel/";
    const string Slots = "BoxMapManager/currElixirPanel/grid/elixirUiObjs";

    /// <summary>
    /// Builds a herb that adds count to one talent id; the lists set afterwards override whatever
    /// the constructor put in talentIds and addCounts, so only talentId and count matter.
    /// </summary>
    static Elixir Herb(int talentId, int count)
    {
        var herb = new Elixir(new int[6], 1);
        herb.talentIds = new List<int> { talentId };
        herb.addCounts = new List<int> { count };
        return herb;
    }

    static void LevelUp()
    {
        // Adds the whole maxExp in one step to reach the next level; the cast drops any fraction.
        player.AddExp((int)player.maxExp);
    }

    static Recipe Offered()
    {
        // Single() throws unless exactly one RecipeUIObj is under the panel, so callers must first
        // wait until an offer is shown.
        return board.newRecipePanel.GetComponentsInChildren<RecipeUIObj>().Single().info;
    }

    static bool StoryHas(string end)
    {
        // Searches every UILabel under the board, so a match in any story line counts.
        return board.GetComponentsInChildren<UILabel>().Any(l => l.text.EndsWith(end));
    }

    [Fact]
    public void AHerbTakesTheFirstFreeSlotAndGivesItsCountsAtTheNextLevel()
    {
        NewGame();
        var herb = Herb(2, 3);
        var box = AddBox(0, BoxType.Elixir, herb);
        // Opening the herb box highlights the slot tween; clicking slot child "2" uses the herb,
        // which the test then expects in elixirUiObjs[0].
        Do("click " + PathOf(box));
        Assert.True(Active(Slots + "2/tween"));
        Do("click " + Slots + "2");
        Assert.Same(herb, player.usedElixir.Single());
        Assert.Same(herb, board.currElixirPanel.elixirUiObjs[0].elixir);
        Assert.False(Active("BoxMapManager/newElixirPanel"));
        Assert.False(Active(Slots + "2/tween"));
        Assert.DoesNotContain(box, data.boxList);
        // A fresh PlayerBasicData must also see the herb, so using it has to be recorded beyond
        // the live player object.
        Assert.Single(new PlayerBasicData().playerEntity.usedElixir);

        LevelUp();
        // Talents start at 1 each, so talent id 2 with count 3 lifts the second entry to 1 + 3 =
        // 4; the floating "+3" label is gone within two seconds.
        Assert.Equal(new[] { 1, 4, 1, 1, 1 }, player.talents);
        Assert.Equal("+3", Get<UILabel>("BoxMapManager/randomMoveControler2/numObj(Clone)").text);
        Assert.Empty(player.usedElixir);
        Assert.Null(board.currElixirPanel.elixirUiObjs[0].elixir);
        Wait(2);
        Assert.False(Active("BoxMapManager/randomMoveControler2/numObj(Clone)"));

        // Rarity 5 upgrades once to 6; a second Upgrade returns false and leaves it at 6, where
        // the add counts total 32.
        var top = new Elixir(new int[6], 5);
        Assert.True(top.Upgrade());
        Assert.Equal(6, top.rare);
        Assert.False(top.Upgrade());
        Assert.Equal(6, top.rare);
        Assert.Equal(32, top.addCounts.Sum());
    }

    [Fact]
    public void RetainKeepsAHerbsBoxAndQuitGivesItUp()
    {
        NewGame();
        var box = AddBox(0, BoxType.Elixir, Herb(1, 1));
        // Retain closes the panel but keeps the box on the map, so it can be opened again.
        Do("click " + PathOf(box), "click BoxMapManager/newElixirPanel/retainBtn");
        Assert.Contains(box, data.boxList);
        Assert.False(Active("BoxMapManager/newElixirPanel"));
        // Quit removes the box without using the herb.
        Do("click " + PathOf(box), "click BoxMapManager/newElixirPanel/quitBtn");
        Assert.DoesNotContain(box, data.boxList);
        Assert.Empty(player.usedElixir);
    }

    [Fact]
    public void RankUpRerollsTriplesOnceAfterTheAdAndConfirms()
    {
        NewGame();
        LevelUp();
        Assert.Equal("tips:提升元素认知能让你吸收对应灵气时获得更多的经验", Get<UILabel>(Lues + "des").text);
        // One reroll after the level-up leaves a count of 2, which the button label shows out of
        // 3.
        Do("click " + Lues + "rerollBtn");
        Assert.Equal(2, data.luesData.rerollCount);
        Assert.Equal("重新随机(2/3)", Get<UILabel>(Lues + "rerollBtn/rerollLabel").text);

        // Setting the values does not redraw the panel, so it is reopened; with {7,2,2,2,2} only
        // the first entry shows a double button after the one-second wait.
        data.luesData.values = new[] { 7, 2, 2, 2, 2 };
        board.luesPanel.OpenPanel();
        Wait(1);
        Assert.True(Active(Lues + "doubleBtns0"));
        Assert.False(Active(Lues + "doubleBtns1"));
        // Watching the ad and confirming triples 7 to 21, logs the reward event and disables
        // reroll; no double button remains, so the bonus is given once.
        Do("click " + Lues + "doubleBtns0", "click PopupPanel/popupMassage/confrimBtn");
        Assert.Equal(21, data.luesData.values[0]);
        Assert.False(Get<UIButton>(Lues + "rerollBtn").isEnabled);
        Assert.Contains("ADRewardVerify|AD_Double", TalkingDataPlugin.events);
        Wait(1);
        Assert.Equal("21", Get<UILabel>(Lues + "grid/objs0/label").text);
        Assert.DoesNotContain(Enumerable.Range(0, 5), i => Active(Lues + "doubleBtns" + i));

        Do("click " + Lues + "comfirmBtn");
        // Confirming adds the values to the starting talents: 1 + 21 = 22 and 1 + 2 = 3; a fresh
        // save then reads level -1.
        Assert.Equal(new[] { 22, 3, 3, 3, 3 }, player.talents);
        Assert.True(StoryHas("↑  "));
        Assert.Equal(-1, new PlayerBasicData().luesData.level);
    }

    [Fact]
    public void RerollsRunOutAfterThreeAndAnUnconfirmedRankUpReopens()
    {
        NewGame();
        LevelUp();
        // Three rerolls spend the whole count.
        Do("click " + Lues + "rerollBtn", "click " + Lues + "rerollBtn", "click " + Lues + "rerollBtn");
        var values = data.luesData.values;
        Assert.False(Get<UIButton>(Lues + "rerollBtn").isEnabled);
        // Called directly with the count at 0, Click_Reroll keeps the same values array.
        board.luesPanel.Click_Reroll();
        Assert.Same(values, data.luesData.values);
        Assert.Equal(0, data.luesData.rerollCount);

        data.gametime = 2;
        // As the next run starts after the player quit with the rank-up open (it covers Back).
        board.gameObject.SetActive(false);
        StartPanel.Instance.OpenPanel();
        Do("click StartPanel/continuBtn");
        // The rank-up was never confirmed, so continuing the run opens it again.
        Assert.True(Active("BoxMapManager/luesPanel"));
    }

    [Fact]
    public void AnOfferedRecipeIsUsedFilledByEnergyAndMade()
    {
        NewGame(1);
        // Waits until a recipe is offered.
        Wait(5.2f);
        board.dayTime = 1000;
        var recipe = Offered();
        // The offer's name starts with a fixed prefix, and the region labels show the sizes of
        // elixirList and equipList.
        Assert.StartsWith("凡人", board.newRecipePanel.GetComponentsInChildren<RecipeUIObj>().Single().name.text);
        Assert.Equal(data.placeEntity.elixirList.Count.ToString(), Get<UILabel>("BoxMapManager/placeUIObj/elixirLabel").text);
        Assert.Equal(data.placeEntity.equipList.Count.ToString(), Get<UILabel>("BoxMapManager/placeUIObj/luckLabel").text);
        Do("click BoxMapManager/newRecipePanel/useBtn");
        Assert.Same(recipe, Get<RecipeUIObj>("BoxMapManager/recipeUIObj").info);
        // Forcing a need of 2 for the first box type and 0 for the rest makes two taps finish the
        // recipe; after the first tap the label reads 2 - 1 = 1.
        for (int i = 0; i < recipe.needCounts.Count; i++) recipe.needCounts[i] = i == 0 ? 2 : 0;

        board.TapBox(new BoxEntity { type = (BoxType)recipe.needBoxIds[0] });
        Wait(2);
        Assert.Equal("1", Get<UILabel>("BoxMapManager/recipeUIObj/grid/boxes0/label").text);
        board.TapBox(new BoxEntity { type = (BoxType)recipe.needBoxIds[0] });
        Wait(2);
        // Clicking the finished recipe appends its product as the last box, typed Elixir or
        // Equipment by the recipe type and carrying the recipe's elixir or equipment.
        Do("click BoxMapManager/recipeUIObj");
        var product = data.boxList.Last();
        Assert.Equal(recipe.type == RecipeType.Elixir ? BoxType.Elixir : BoxType.Equipment, product.type);
        Assert.True(product.elixir == recipe.elixir && product.equipment == recipe.equipment);
        Assert.False(Active("BoxMapManager/recipeUIObj"));
    }

    [Fact]
    public void RetainOffersARecipeAgainAndQuitDropsIt()
    {
        NewGame(1);
        Wait(5.2f);
        var recipe = Offered();
        // After retain, the next offer five seconds later is the same recipe; after quit it is a
        // different one.
        Do("click BoxMapManager/newRecipePanel/retainBtn");
        Wait(5);
        Assert.Same(recipe, Offered());
        Do("click BoxMapManager/newRecipePanel/quitBtn");
        Wait(5);
        Assert.NotSame(recipe, Offered());
    }

    [Fact]
    public void RecipeCountsStopAtZeroAndItIsMadeOnlyWithRoom()
    {
        NewGame();
        var recipe = new Recipe(RecipeType.Elixir, 1) { elixir = Herb(3, 1) };
        recipe.InitNeed(new List<int> { 3 }, 1, 1);
        Assert.Equal(new List<int> { 3 }, recipe.needBoxIds);
        // Reducing by 100 stops the need at 0 rather than going negative, and a zero need marks
        // the recipe finished.
        recipe.ReduceNeed(3, 100);
        Assert.Equal(0, recipe.needCounts[0]);
        Assert.True(recipe.isFinish);

        // Twenty boxes spread over x 0 to 4 leave no room, so TapJugle refuses; with 19 it
        // succeeds and appends the product.
        for (int i = 0; i < 20; i++) data.boxList.Add(new BoxEntity { x = i % 5 });
        Assert.False(recipe.TapJugle());
        data.boxList.RemoveAt(0);
        Assert.True(recipe.TapJugle());
        Assert.Same(recipe.elixir, data.boxList.Last().elixir);
    }

    [Fact]
    public void AnEmptyRegionOffersANewOne()
    {
        NewGame(1);
        // Emptying both lists empties the region, so the next offer is a new place.
        data.placeEntity.elixirList.Clear();
        data.placeEntity.equipList.Clear();
        Wait(5.2f);
        var offered = Get<PlaceUIObj>("BoxMapManager/newPlacePanel/newPlaceObj").placeEntity;
        // Six equal widths make six slices of 60 degrees, slice i turned by 60 * i.
        offered.boxwidgets = new[] { 1, 1, 1, 1, 1, 1 };
        Do("click BoxMapManager/newPlacePanel/useBtn");
        Wait(0.6f);
        // Each slice of the pie starts where the one before it ends.
        for (int i = 0; i < 6; i++)
        {
            var turn = board.placeUIObj.cchart.rounds[i].transform.rotation;
            var expected = Quaternion.Euler(new Vector3(0, 0, 60 * i));
            // Both rotations turn about z only, so their dot product reduces to the z and w terms;
            // the absolute value near 1 accepts q or -q, the same turn. For example, slice 3
            // expects 180 degrees, which is (0,0,1,0).
            Assert.True(Math.Abs(turn.z * expected.z + turn.w * expected.w) > 0.999f, "slice " + i);
        }
        Assert.Same(offered, data.placeEntity);
        Assert.Same(offered, board.placeUIObj.placeEntity);
        Assert.Equal(offered.placeName, Get<UILabel>("BoxMapManager/placeUIObj/name").text);
        Assert.True(StoryHas("你来到了一个新的地点"));
    }

    [Fact]
    public void AnEnemyComesShowsItsHealthAndGoesAtZero()
    {
        NewGame(1);
        // The high danger level and the wait lead to a single box, expected to be an enemy.
        data.placeEntity.dangerLevel = 1000;
        Wait(1.1f);
        board.dayTime = 1000;
        var box = data.boxList.Single();
        Assert.Equal(BoxType.Enemy, box.type);
        // The enemy's name must come from the boys' or girls' name sheet.
        var names = Utility.Singleton<ConfigDataManager>.Instance.GetConfigDataDictionary<Excel2Json.BoysNameConfig>().Select(n => n.ChineseName)
            .Concat(Utility.Singleton<ConfigDataManager>.Instance.GetConfigDataDictionary<Excel2Json.GirlsNameConfig>().Select(n => n.ChineseName));
        Assert.Contains(box.enemy.name, names);

        var path = PathOf(box);
        Do("click " + path);
        // One click costs one hit point; the loop clicks until hp reaches 0, when the box leaves
        // the map.
        Assert.Equal((box.enemy.maxHp - 1).ToString(), Get<UILabel>("BoxMapManager/enemyUIObj/hplabel").text);
        Assert.Equal(box.enemy.name, Get<UILabel>("BoxMapManager/enemyUIObj/nameLabel").text);
        while (box.enemy.hp > 0) Do("click " + path);
        Assert.DoesNotContain(box, data.boxList);
    }

    [Fact]
    public void AnEnemysLevelStaysWithinTheLevelSheet()
    {
        // -2 gives level 0 and 40 gives 12 with the top color, so the level stays inside the sheet
        // at both ends.
        Assert.Equal(0, new EnemyEntity(-2).level);
        var top = new EnemyEntity(40);
        Assert.Equal(12, top.level);
        Assert.Equal(NGUIText.ParseColor("FFFFC0"), top.levelTopColor);
    }
}
