/*
 * Checks the game's support code rather than its board rules: a separate host process driven by
 * typed commands, parsing of the config file, PlayerPrefs saves and encoded values, JsonUtility
 * and JsonTool round trips, config-table lookups and the calendar, texture loading, timers, object
 * pools, popups and the confirm panel. Logged captures what code prints to the console, so tests
 * can assert on messages. Many checks wait a short simulated time first, because loading, tweens
 * and component start-up finish on later frames. The "game" collection keeps these tests from
 * running alongside BoardTests over the same static state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Utility;
using Xunit;
using static Play;

[Collection("game")]
public class FrameworkTests
{
    /// <summary>The host as a player starts it, with its own save, fed these commands.</summary>
    static string Host(string save, params string[] commands)
    {
        // Runs Host.dll from the test's output folder through the dotnet launcher, as a separate
        // process with its own statics.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // The save path goes through the environment, so two runs given the same path share one
        // save file.
        start.Environment["PLAYERPREFS_PATH"] = save;
        using var host = Process.Start(start);
        // All commands go in at once, one per line, and closing standard input marks their end;
        // reading all output before WaitForExit keeps the host from blocking on a full output
        // pipe.
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        var output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }

    static string Logged(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally puts the old writer back even when the action throws;
            // everything printed meanwhile exists only in the returned string.
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void TheHostPlaysTypedCommandsAndASecondRunSeesTheSave()
    {
        // A fresh file name per run keeps earlier runs' saves from showing a continue button.
        var save = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid() + ".json");
        var first = Host(save, "show");
        Assert.Contains("StartPanel/versionLabel: V1.0", first);
        Assert.DoesNotContain("continuBtn", first);
        var played = Host(save, "click StartPanel/startBtn", "wait 20", "show");
        Assert.Contains("BoxMapManager/storyPanel/rot/obj(Clone): 第1年", played);
        Assert.Contains("BoxMapManager/propertiesPanel/grid/boxes0/label: 1", played);
        Assert.Contains("BoxMapManager/map/columns0/boxObj(Clone)", played);
        // This third run only shows, so the continue button proves the second process wrote its
        // save before exiting.
        Assert.Contains("[click] StartPanel/continuBtn", Host(save, "show"));
    }

    [Fact]
    public void GameConfigSkipsCommentsBlankLinesCarriageReturnsAndUnknownKeys()
    {
        var file = Path.GetTempFileName();
        // The commented-out isOnline=true, the blank line, the carriage returns and the unknown
        // colour key must all be ignored; only the last isOnline, with a capital False, may set
        // the flag.
        File.WriteAllText(file, "//isOnline=true\r\n\r\nlogicServer=127.0.0.1:9000\r\ncolour=blue\r\nassetServer=http://127.0.0.1:9001/\r\nisOnline=False\r\n");
        var config = new GameConfigManager();
        // gameConfigPath is private, so reflection points the manager at the temporary file.
        typeof(GameConfigManager).GetField("gameConfigPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(config, file);
        bool loaded = false;
        config.LoadConfig(() => loaded = true);
        // The callback is only checked after a wait, because the load may complete on a later
        // frame.
        Wait(0.1f);
        Assert.True(loaded);
        Assert.False(config.isOnline);
        Assert.Equal("127.0.0.1:9000", config.logicServer);
        Assert.Equal("http://127.0.0.1:9001/", config.assetServer);
    }

    [Fact]
    public void SavesKeepKeyedValuesListsAndEncodedValues()
    {
        NewGame();
        data.gametime = 3;
        player.passedTalents = new[] { 4, 5 };
        // The player's passedTalents reach saveDataList[0].talents, as the reload below confirms.
        MainSaveData.SaveToLibary();
        data.Save();
        var saved = new PlayerBasicData();
        Assert.Equal(3ul, saved.gametime);
        Assert.Equal(new[] { 4, 5 }, saved.saveDataList[0].talents);
        Assert.Equal(1.0f, saved.saveDataList[0].versionId);

        // The values test the extremes of each encoding: a negative int, long.MaxValue, a float
        // with no exact binary form, a near-underflow double, and a string with quotes and Chinese
        // text.
        PlayerPrefsHelper.SetEncodeInt("i", -7);
        PlayerPrefsHelper.SetEncodeLong("l", long.MaxValue);
        PlayerPrefsHelper.SetEncodeFloat("f", 0.1f);
        PlayerPrefsHelper.SetEncodeDouble("d", 1e-300);
        PlayerPrefsHelper.SetEncodeString("s", "灵气 = \"qi\"");
        PlayerPrefsHelper.SetEncodeList("list", new List<LuesData> { new LuesData(4) });
        Assert.Equal(-7, PlayerPrefsHelper.GetDecodeInt("i"));
        Assert.Equal(long.MaxValue, PlayerPrefsHelper.GetDecodeLong("l"));
        Assert.Equal(0.1f, (float)PlayerPrefsHelper.GetDecodeFloat("f"));
        Assert.Equal(1e-300, PlayerPrefsHelper.GetDecodeDouble("d"));
        Assert.Equal("灵气 = \"qi\"", PlayerPrefsHelper.GetDecodeString("s"));
        Assert.Equal(4, PlayerPrefsHelper.GetDecodeList<LuesData>("list").Single().level);
        // A key never stored yields an empty list, not null.
        Assert.Empty(PlayerPrefsHelper.GetDecodeList<LuesData>("missing"));
        // The raw PlayerPrefs string differs from the text, so the value is stored encoded.
        Assert.NotEqual("灵气 = \"qi\"", PlayerPrefs.GetString("s"));
    }

    [Fact]
    public void JsonUtilityKeepsFieldsByUnitysRules()
    {
        var box = new BoxEntity { x = 2, type = BoxType.Earth };
        box.crossEquipmentList.Add(Cell(0, 0, BoxType.Fire, EquipmentEffectType.None));
        var json = JsonUtility.ToJson(box);
        // The enum is written as its number, and the cross list and absorb flag are left out of
        // the JSON.
        Assert.Contains("\"type\":4", json);
        Assert.DoesNotContain("crossEquipmentList", json);
        Assert.DoesNotContain("isAbsorb", json);
        var back = JsonUtility.FromJson<BoxEntity>(json);
        Assert.Equal(BoxType.Earth, back.type);
        // elixir comes back as an object with an empty list rather than null, though it was never
        // set.
        Assert.NotNull(back.elixir);
        Assert.Empty(back.elixir.talentIds);

        var entity = new PlayerEntity();
        entity.usedElixir.Add(new Elixir(new int[6], 2));
        entity.equipmentControler.DragIn(new Vector2Int(1, 3), Piece(Cell(0, 0, BoxType.Metal, EquipmentEffectType.Absorb)), true);
        var loaded = JsonUtility.FromJson<PlayerEntity>(JsonUtility.ToJson(entity));
        Assert.Equal(2, loaded.usedElixir.Single().rare);
        var piece = loaded.equipmentControler.bagEquipments.Single();
        Assert.Equal(new Vector2Int(1, 3), piece.point);
        Assert.Equal(EquipmentEffectType.Absorb, piece.list[0].effectType);

        var dictionary = new Dictionary<string, ulong> { { "a", 1 }, { "b", ulong.MaxValue } };
        // The Serialization wrapper carries the dictionary, including ulong.MaxValue, because
        // JsonUtility does not serialise dictionaries directly.
        var copy = JsonUtility.FromJson<Serialization<string, ulong>>(JsonUtility.ToJson(new Serialization<string, ulong>(dictionary))).ToDictionary();
        Assert.Equal(dictionary, copy);
    }

    [Fact]
    public void ConfigLookupsAndCalendar()
    {
        Assert.Equal("炼气高阶", GlobleHelper.GetLevelName(1, 2));
        Assert.Equal("筑基初阶", GlobleHelper.GetlastLevelName(3, 0));
        Assert.Equal("结丹中阶", GlobleHelper.GetlastLevelName(3, 2));
        // At 60 days a year, day 130 is year 3, day 10, which is spring; day 59 is the last of
        // year one, in winter.
        Assert.Equal("第3年 春季", GlobleHelper.ToTimeString(130, false));
        Assert.Equal("第1年 冬季", GlobleHelper.ToTimeString(59, false));
        Assert.Equal("1/2/2", GlobleHelper.ToTimeSimString(40));
        // Zero weights are never picked, so both calls are deterministic despite the randomness.
        Assert.Equal(1, GlobleHelper.GetWeightRandValueID(new[] { 0, 3 }));
        Assert.Equal(0, GlobleHelper.GetWeightRandValueID(new[] { 5, 0 }));
        Assert.Equal("[CCCC1A]金[-]", GlobleHelper.GetTalentStr(5));
        var boys = Singleton<ConfigDataManager>.Instance.GetConfigDataDictionary<Excel2Json.BoysNameConfig>().Select(n => n.ChineseName);
        Assert.Contains(GenerateChineseWords.GetRandName(true), boys);
    }

    [Fact]
    public void ATextureLoadsByNameAndAnUnknownOneKeepsTheOld()
    {
        var texture = new GameObject("icon").AddComponent<MyUITexture>();
        texture.spriteName = "0000";
        // The texture is null right after the name is set and appears only after a wait, at 64
        // pixels wide, and the widget takes the same width.
        Assert.Null(texture.mainTexture);
        Wait(0.1f);
        Assert.Equal(64, texture.mainTexture.width);
        Assert.Equal(64, texture.width);
        var log = Logged(() => texture.spriteName = "nothing");
        Assert.Contains("No tex: nothing", log);
        // An unknown name only logs and leaves the previous texture in place.
        Assert.Equal(64, texture.mainTexture.width);
        UnityEngine.Object.Destroy(texture.gameObject);
        Assert.Null(texture.mainTexture);
    }

    public class Holder : SerializeTool.ISerialize
    {
        public List<SerializeTool.SerializeFieldInfo> infos = new List<SerializeTool.SerializeFieldInfo>();
        /// <summary>
        /// NonSerialized hides these from JsonUtility, so only JsonTool's attributes carry them,
        /// through the infos list.
        /// </summary>
        [SerializeTool.SerializeOneField, NonSerialized] public PlayerEntity player;
        [SerializeTool.SerializeListField, NonSerialized] public List<LuesData> rolls = new List<LuesData>();
        public int saves;

        public List<SerializeTool.SerializeFieldInfo> serializeFieldInfo { get { return infos; } }
        /// <summary>
        /// saves is a plain field, so its value after this call travels in the JSON; back.saves of
        /// 1 shows Serialize ran once before writing.
        /// </summary>
        public void Serialize() { saves++; }
        public void Deserialization() { }
    }

    [Fact]
    public void JsonToolSavesAndRestoresNestedFields()
    {
        var holder = new Holder { player = new PlayerEntity { level = 6 } };
        holder.rolls.Add(new LuesData(2));
        holder.rolls.Add(new LuesData(9));
        var json = Singleton<JsonTool>.Instance.SerializeToJson(holder);
        var back = Singleton<JsonTool>.Instance.DeserializeToObject<Holder>(json);
        Assert.Equal(1, back.saves);
        Assert.Equal(6, back.player.level);
        Assert.Equal(new[] { 2, 9 }, back.rolls.Select(r => r.level));

        holder.rolls = null;
        Singleton<JsonTool>.Instance.SerializeToJson(holder);
        // A null list gets no entry in infos, so it is skipped rather than written as empty.
        Assert.DoesNotContain(holder.infos, info => info.fieldName == "rolls");
    }

    [Fact]
    public void SceneOnlyComponentsDoTheirWork()
    {
        var loader = new GameObject("loader").AddComponent<JsonLoader>();
        loader.m_textAsset = new TextAsset("{\"herbs\":[{\"name\":\"灵芝\"},{\"name\":\"人参\"}]}");
        // The loader prints each herb name from its text asset shortly after it starts, so the log
        // is captured across the wait.
        var log = Logged(() => Wait(0.05f));
        Assert.Contains("灵芝", log);
        Assert.Contains("人参", log);

        var drawer = new GameObject("polygon").AddComponent<PolygonDrawer>();
        drawer.vertices = new[] { new Vector3(0, 0), new Vector3(2, 0), new Vector3(2, 2), new Vector3(0, 2) }
            .Select(p => { var t = new GameObject("v").transform; t.localPosition = p; return t; }).ToArray();
        Wait(0.05f);
        var mesh = drawer.GetComponent<MeshFilter>().mesh;
        // A square of four vertices splits into two triangles, six indices; the second wait must
        // keep the same mesh rather than build a new one.
        Assert.Equal(6, mesh.triangles.Length);
        Wait(0.05f);
        Assert.Same(mesh, drawer.GetComponent<MeshFilter>().mesh);
    }

    [Fact]
    public void TimersFireAfterTheirDelayAndPoolsReuseObjects()
    {
        bool fired = false;
        Singleton<TimerManager>.Instance.AddTimer(0.5f, () => fired = true, Timer.TimerType.GameTimeUpdate);
        // The 0.5 s timer is checked before and after its delay: not fired at 0.4 s, fired by 0.6
        // s.
        Wait(0.4f);
        Assert.False(fired);
        Wait(0.2f);
        Assert.True(fired);

        var pool = Singleton<ObjectPoolManager>.Instance;
        var prefab = EngineLoop.NewPrefab("pooled");
        prefab.AddComponent<MonoBehaviourPoolBasic>();
        var parent = new GameObject("parent").transform;
        var first = pool.Acquire(prefab, parent);
        var second = pool.Acquire(prefab, parent);
        Assert.NotSame(first, second);
        pool.Recycle(first);
        Assert.False(first.gameObject.activeSelf);
        // A recycled object is inactive and is handed out again before any new copy is made.
        Assert.Same(first, pool.Acquire(prefab, parent));
        pool.DormantPool("pooled");
        // DormantPool, given the prefab's name, takes the pooled objects out from under their
        // parent; the next Acquire reuses one of the two and reactivates it.
        Assert.Equal(0, parent.childCount);
        var again = pool.Acquire(prefab, parent);
        Assert.Contains(again, new[] { first, second });
        Assert.True(again.gameObject.activeInHierarchy);
    }

    [Fact]
    public void PopupsRecycleAfterTheirTweenAndMessagesRunTheChosenAction()
    {
        var popups = SingletonMonoBehaviour<PopupPanel>.Instance;
        popups.ShowPopup("施工中");
        var shown = Scene.Find("PopupPanel/popupObj(Clone)");
        Assert.Equal("施工中", shown.GetComponentsInChildren<UILabel>().Single().text);
        // The popup is only checked after 1.2 s, once its tween has finished and it has been
        // recycled.
        Wait(1.2f);
        Assert.False(shown.activeInHierarchy);

        string chosen = null;
        popups.ShowPopupMassage("?", () => chosen = "yes", () => chosen = "no");
        // Cancel runs the second action and hides the message panel.
        Do("click PopupPanel/popupMassage/cancelBtn");
        Assert.Equal("no", chosen);
        Assert.False(Active("PopupPanel/popupMassage"));
    }

    [Fact]
    public void ConfirmPanelOpensConfirmsQuitsAndReopens()
    {
        var panel = new GameObject("confirm").AddComponent<CommonConfirmPanel>();
        // The panel has no prefab here, so each field it uses gets a bare child object or a label.
        GameObject Child() { var go = new GameObject("child"); go.transform.SetParent(panel.transform, false); return go; }
        UILabel Text() { return Child().AddComponent<UILabel>(); }
        panel.closeBtn = Child();
        panel.consumeObj = Child();
        panel.showAd = Child();
        panel.confrimLabel = Text();
        panel.quitLabel = Text();
        panel.consumeLabel = Text();
        panel.currAdLabel = Text();
        panel.desLabel = Text();
        string chosen = null;
        panel.OpenPanel("des", () => chosen = "confirm", () => chosen = "quit", isShowAd: true, consumeCount: 3, showClose: false);
        // The consume count shows as "X" plus the number, and showClose false hides the close
        // button while the ad and consume objects show.
        Assert.Equal("X3", panel.consumeLabel.text);
        Assert.Equal(":5", panel.currAdLabel.text);
        Assert.True(panel.showAd.activeSelf && panel.consumeObj.activeSelf && !panel.closeBtn.activeSelf);
        panel.Comfrim_Click();
        Assert.Equal("confirm", chosen);
        Assert.False(panel.gameObject.activeSelf);
        // ReOpen restores the confirm label's text, and the quit action from the first OpenPanel
        // still runs after the panel was closed.
        panel.ReOpen();
        Assert.Equal("确定", panel.confrimLabel.text);
        panel.Quit_Click();
        Assert.Equal("quit", chosen);
    }
}
