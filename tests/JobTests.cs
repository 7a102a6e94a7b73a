using System.Text.RegularExpressions;

// One short test a job of DESIGN.md, each through the host as a process, reading what `show` prints.
public class JobTests
{
    private const string Menu = "wait 2.5; ";
    // A player 10% faster than the computer balls, past the guide, steering at both turns.
    private const string WinningRace = "click StartUI OnClickStartGameBtn; wait 5.25; press; wait 3.24; release; wait 16; ";

    private static string Player(string output)
    {
        return output.Split('\n').Last(l => l.StartsWith("ball ") && l.EndsWith(" player"));
    }

    private static string Last(string output, string start)
    {
        return output.Split('\n').Select(l => l.Trim()).Last(l => l.StartsWith(start));
    }

    private static Host Saved(Action<System.Text.Json.Nodes.JsonObject> edit)
    {
        Host host = new Host();
        host.Run(Menu);
        host.EditSave(edit);
        return host;
    }

    [Fact]
    public void LaunchShowsTheChannelsNoticeThenTheMainMenu()
    {
        string output = new Host().Run("wait 1.5; show; wait 1; show", "4399");
        Assert.Contains("screen image Heath: UI/Common/Heath1", output);
        Assert.Contains("screen image Heath: UI/Common/HeathBg", new Host().Run("wait 1.5; show"));
        Assert.Contains("text mLevelTxt: 1", output);
        Assert.Contains("text mGoldCountTxt: 0", output);
        Assert.Contains("image mShake: UI/Main/shake_0", output);
        Assert.Contains("image mSound: UI/Main/music_1", output);
        Assert.Contains("state=Start", Player(output));
    }

    [Fact]
    public void TogglesFlipTheirIconsAndShakeMakesPagesVibrate()
    {
        Host host = new Host();
        string output = host.Run(Menu + "click StartUI OnClickGiftBtn; click MainUI OnClickShakeBtn; click MainUI OnClickSoundBtn; show");
        Assert.DoesNotContain("ClickShake", output);
        Assert.Contains("image mShake: UI/Main/shake_1", output);
        Assert.Contains("image mSound: UI/Main/music_0", output);
        output = host.Run(Menu + "click StartUI OnClickGiftBtn");
        Assert.Contains("[android] com.obsabex.ballrun.Tools.ClickShake 0,100,0,0 -1", output);
    }

    [Fact]
    public void NameEntryMasksSensitiveWordsAndNamesThePlayerBall()
    {
        string output = new Host().Run(Menu + "type StartUI mInput 笨蛋Tom; show");
        Assert.Contains("input mInput: **Tom", output);
        Assert.StartsWith("ball **Tom ", Player(output));
    }

    [Fact]
    public void UpgradesSpendGoldAndRaiseTheirPercent()
    {
        Host host = Saved(save => save["goldCount"] = 350);
        string output = host.Run(Menu + "click StartUI mSpeedBtn; click StartUI mSpeedUpBtn; click StartUI mOfflineAwardBtn; show; click StartUI mSpeedBtn");
        Assert.Contains("text mGoldCountTxt: 50", output);
        Assert.Contains("text mSpeedTxt: 5%", output);
        Assert.Contains("text mSpeedUpTxt: 5%", output);
        Assert.Contains("text mOfflineAwardTxt: 5%", output);
        Assert.Contains("text mSpeedGoldTxt: 200", output);
        Assert.Contains("disabled mOfflineAwardBtn", output);
        Assert.Contains("disabled StartUI.mSpeedBtn", output);
    }

    [Fact]
    public void OfflineRewardPaysTheMinutesAwayDoubledByVideo()
    {
        Host host = Saved(save => save["timeStamp"] = (Host.Now - 3600).ToString());
        string output = host.Run(Menu + "click StartUI OnClickGiftBtn; show; click GameOffLineUI OnClickDoubleCollectBtn; ad ok; wait 6; show");
        Assert.Contains("text mGoldTxt: +60", output);
        Assert.Contains("PlayVideoAd", output);
        Assert.Equal("text mGoldCountTxt: 120", Last(output, "text mGoldCountTxt"));
    }

    [Fact]
    public void LuckyWheelIsFreeOnceThenByVideoUntilEightHoursPass()
    {
        Host host = new Host();
        string spin = "click StartUI OnClickTurntableBtn; click GameTurntableUI m_StartBtn; wait 6; show; ";
        string output = host.Run(Menu + spin + "click GameTurntableUI m_StartBtn");
        int gold = int.Parse(Last(output, "text mGoldCountTxt").Split(": ")[1]);
        Assert.True(gold > 0 && gold % 12 == 0, "paid " + gold);
        Assert.Single(Regex.Matches(output, "PlayVideoAd"));
        host.EditSave(save => save["turntableTimeStamp"] = Host.Now - 9 * 3600);
        output = host.Run(Menu + spin);
        Assert.DoesNotContain("PlayVideoAd", output);
        Assert.True(int.Parse(Last(output, "text mGoldCountTxt").Split(": ")[1]) > gold);
    }

    [Fact]
    public void SignInPaysOneDayEveryEightHoursDoubledByVideo()
    {
        Host host = new Host();
        string sign = "click StartUI OnClickSignBtn; ";
        string output = host.Run(Menu + sign + "click GameSignUI m_SignBtn; ad ok; wait 6; click GameSignUI m_CloseBtn; " + sign + "show");
        Assert.Equal("text mGoldCountTxt: 24", Last(output, "text mGoldCountTxt"));
        Assert.Contains("disabled m_SignBtn", output);
        host.EditSave(save => save["signTimeStamp"] = Host.Now - 9 * 3600);
        output = host.Run(Menu + sign + "click GameSignUI m_SignToggle; click GameSignUI m_SignBtn; wait 6; show");
        Assert.DoesNotContain("PlayVideoAd", output);
        Assert.Equal("text mGoldCountTxt: 48", Last(output, "text mGoldCountTxt"));
    }
}
