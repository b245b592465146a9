/*
 * Checks the start screen the game fixture captures before any save exists: the version label, a
 * clickable start button, no continue button, no loading sprite, the logged session event and the
 * size of the level attribute sheet.
 */
using Xunit;

[Collection("game")]
public class StartTests
{
    [Fact]
    public void StartShowsVersionAndNoContinueWithoutSave()
    {
        var show = GameFixture.startScreen;
        Assert.Contains("StartPanel/versionLabel: V1.0", show);
        Assert.Contains("[click] StartPanel/startBtn", show);
        Assert.DoesNotContain("continuBtn", show);
        Assert.False(Play.Active("loadSprite"));
        Assert.Contains("session|TapTap", TalkingDataPlugin.events);
        Assert.Equal(13, Utility.Singleton<ConfigDataManager>.Instance.GetConfigDataDictionary<Excel2Json.LevelAttributeConfig>().Count);
    }
}
