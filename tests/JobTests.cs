/*
 * Runs the built host as a separate process for each test, feeding it a semicolon-separated script
 * of commands (wait, click, press, release, type, drag, ad, show) and asserting on the text it
 * prints. The helpers pick the latest player ball line, the latest line with a given start, or a
 * ball's position out of that text. Sample spreads timed `show` commands over a span, and Saved
 * runs the menu once so a save exists, then edits it before the test's own run. Runs of one Host
 * share its folder, so progress carries from one run to the next.
 */
using System.Globalization;
using System.Text.RegularExpressions;

// One short test a job of DESIGN.md, each through the host as a process, reading what `show` prints.
public class JobTests
{
    /// <summary>
    /// The launch test still sees the notice screen at 1.5 s, so scripts wait 2.5 s before they
    /// click anything on the menu.
    /// </summary>
    private const string Menu = "wait 2.5; ";
    // A player 10% faster than the computer balls, past the guide, steering at both turns.
    private const string WinningRace = "click StartUI OnClickStartGameBtn; wait 5.25; press; wait 3.24; release; wait 16; ";

    /// <summary>
    /// Takes the last line that starts with "ball " and ends with " player", which is the player
    /// ball from the latest `show`. Enumerable.Last throws if no show printed one.
    /// </summary>
    private static string Player(string output)
    {
        return output.Split('\n').Last(l => l.StartsWith("ball ") && l.EndsWith(" player"));
    }

    /// <summary>
    /// Lines are trimmed before matching, so indented lines count too. Taking the last match means
    /// a later `show` wins over an earlier one.
    /// </summary>
    private static string Last(string output, string start)
    {
        return output.Split('\n').Select(l => l.Trim()).Last(l => l.StartsWith(start));
    }

    private static float[] Pos(string ball)
    {
        // Group 0 is the whole match, so Skip(1) leaves x, y, z. They are parsed with the
        // invariant culture because the host prints a dot as the decimal separator.
        Match m = Regex.Match(ball, @"pos=\((.+?), (.+?), (.+?)\)");
        return m.Groups.Values.Skip(1).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();
    }

    // `show` about every 0.2 s over a span (a show takes one frame of 1/60 s itself).
    private static string Sample(float seconds)
    {
        // One sample costs the 0.2 s wait plus the frame that `show` itself takes, about 0.2167 s.
        const float step = 0.2f + 1f / 60f;
        // Example: Sample(5.25f) gives n = (int)(5.25 / 0.2167) = 24 samples, covering 5.2 s, and
        // a final wait of about 0.05 s. The whole span stays at 5.25 s, so a press that follows
        // lands at the same moment as in an unsampled script.
        int n = (int)(seconds / step);
        return string.Concat(Enumerable.Repeat("wait 0.2; show; ", n)) + "wait " + (seconds - n * step).ToString(CultureInfo.InvariantCulture) + "; ";
    }

    /// <summary>
    /// The first run only needs to reach the menu so that PlayerPrefs.json exists. The edit then
    /// changes the stored player, and the next Run of the returned host starts from it.
    /// </summary>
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
        // Passing a channel argument changes the notice image (Heath1 against HeathBg with no
        // argument). The second show, at 2.5 s, has the menu with the defaults of a fresh save.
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
        string output = host.Run(Menu + "click StartUI OnClickGiftBtn; click MainUI OnClickShakeBtn; click MainUI OnClickSoundBtn; show; wait 1; click StartUI OnClickSelectSkinBtn; show");
        // The gift page opens before shake is toggled on, so the output before the first show
        // holds no vibration call.
        Assert.DoesNotContain("ClickShake", output.Split("\ncamera ")[0]);
        // Sound was toggled off before the first show, so opening the skin page afterwards must
        // print no sound line.
        Assert.DoesNotContain("sound ", output.Split("\ncamera ")[1]);
        Assert.Contains("image mShake: UI/Main/shake_1", output);
        Assert.Contains("image mSound: UI/Main/music_0", output);
        // A second run in the same folder keeps shake on, so the gift click now sends the platform
        // vibration call with its pattern and a repeat of -1.
        output = host.Run(Menu + "click StartUI OnClickGiftBtn");
        Assert.Contains("[android] com.obsabex.ballrun.Tools.ClickShake 0,100,0,0 -1", output);
    }

    [Fact]
    public void NameEntryMasksSensitiveWordsAndNamesThePlayerBall()
    {
        // The sensitive word at the start of the typed name is replaced by asterisks, and the
        // player ball takes the masked name.
        string output = new Host().Run(Menu + "type StartUI mInput 笨蛋Tom; show");
        Assert.Contains("input mInput: **Tom", output);
        Assert.StartsWith("ball **Tom ", Player(output));
    }

    [Fact]
    public void UpgradesSpendGoldAndRaiseTheirPercent()
    {
        // With 350 gold, the three first upgrades leave 50. The next speed upgrade costs 200, so
        // its button shows as disabled and clicking it leaves the gold at 50.
        Host host = Saved(save => save["goldCount"] = 350);
        string output = host.Run(Menu + "click StartUI mSpeedBtn; click StartUI mSpeedUpBtn; click StartUI mOfflineAwardBtn; show; click StartUI OnClickSpeedBtn; show");
        Assert.Contains("text mGoldCountTxt: 50", output);
        Assert.Contains("text mSpeedTxt: 5%", output);
        Assert.Contains("text mSpeedUpTxt: 5%", output);
        Assert.Contains("text mOfflineAwardTxt: 5%", output);
        Assert.Contains("text mSpeedGoldTxt: 200", output);
        Assert.Contains("disabled mOfflineAwardBtn", output);
        Assert.Contains("disabled StartUI.mSpeedBtn", output);
        Assert.Equal("text mGoldCountTxt: 50", Last(output, "text mGoldCountTxt"));
    }

    [Fact]
    public void OfflineRewardPaysTheMinutesAwayDoubledByVideo()
    {
        // The time stamp is stored as a string, set one hour (3600 s) back, and that hour pays
        // +60. Collecting through the video doubles it to 120.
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
        // Each spin waits 6 s for the wheel and its payout before showing.
        string spin = "click StartUI OnClickTurntableBtn; click GameTurntableUI m_StartBtn; wait 6; show; ";
        string output = host.Run(Menu + spin + "click GameTurntableUI m_StartBtn");
        int gold = int.Parse(Last(output, "text mGoldCountTxt").Split(": ")[1]);
        // Every payout is a positive multiple of 12. The second m_StartBtn click in the same run
        // must go through the video, so exactly one ad request appears.
        Assert.True(gold > 0 && gold % 12 == 0, "paid " + gold);
        Assert.Single(Regex.Matches(output, "PlayVideoAd"));
        // Nine hours is past the eight-hour wait, so the next run spins for free, with no ad, and
        // adds to the gold.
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
        // The first sign-in without the toggle goes through the video. Without the video, day one
        // pays 12 (see ProgressSurvivesARestart), so the video doubles it to 24, and reopening the
        // page shows the sign button disabled.
        string output = host.Run(Menu + sign + "click GameSignUI m_SignBtn; ad ok; wait 6; click GameSignUI m_CloseBtn; " + sign + "show");
        Assert.Equal("text mGoldCountTxt: 24", Last(output, "text mGoldCountTxt"));
        Assert.Contains("disabled m_SignBtn", output);
        host.EditSave(save => save["signTimeStamp"] = Host.Now - 9 * 3600);
        // Turning m_SignToggle on skips the video. Gold goes from 24 to 48, so the second day pays
        // 24 undoubled.
        output = host.Run(Menu + sign + "click GameSignUI m_SignToggle; click GameSignUI m_SignBtn; wait 6; show");
        Assert.DoesNotContain("PlayVideoAd", output);
        Assert.Equal("text mGoldCountTxt: 48", Last(output, "text mGoldCountTxt"));
    }

    [Fact]
    public void RaceStartsAfterGuideAndCountdownWithNamedComputerBalls()
    {
        // Shows at 1 s, 4.5 s and 7.5 s after the start click catch the guide page, the 3-2-1
        // countdown and the running race, in that order.
        string output = new Host().Run(Menu + "click StartUI OnClickStartGameBtn; wait 1; show; wait 3.5; show; wait 3; show");
        string[] shows = output.Split("\ncamera ");
        Assert.Contains("page GuideUI", shows[0]);
        Assert.Matches("text mCountDownTxt: [123]", shows[1]);
        string[] balls = shows[2].Split('\n').Where(l => l.StartsWith("ball ")).ToArray();
        Assert.Equal(5, balls.Length);
        // Each of the five balls has its own name, and exactly one of them wears the crown.
        Assert.Equal(5, balls.Select(b => b.Split(' ')[1]).Distinct().Count());
        Assert.All(balls, b => Assert.Contains("state=Game", b));
        Assert.Single(balls, b => b.Contains("crown=yes"));
        Assert.Contains("text mRankTxtArr0: <color=", shows[2]);
        Assert.Matches("slider mGameSlider: 0\\.[1-9]", shows[2]);
    }

    [Fact]
    public void PressTurnsRightAndReleaseTurnsLeftWithDrift()
    {
        // guide = 1 skips the guide, so at 5.25 s the player is already racing.
        Host host = Saved(save => save["guide"] = 1);
        string output = host.Run("wait 2.5; click StartUI OnClickStartGameBtn; wait 5.25; show; press; show; wait 1; show; release; wait 1; show");
        // The last piece after the final camera line is dropped, so players[i] is the player line
        // of the i-th show. players[1] is the show taken right after the press.
        string[] players = output.Split("\ncamera ").SkipLast(1).Select(Player).ToArray();
        Assert.Contains("sound sound/en_on01", output);
        Assert.EndsWith(" drift player", players[1]);
        // Pos index 2 is z and index 0 is x. Holding the press for 1 s must move z up by more than
        // 1, and after release x must drop by more than 1.
        Assert.True(Pos(players[2])[2] > Pos(players[1])[2] + 1f, players[2]);
        Assert.True(Pos(players[3])[0] < Pos(players[2])[0] - 1f, players[3]);
    }

    [Fact]
    public void PadsChangeTheSpeedMultiplierAndCoinsAreCounted()
    {
        Host host = Saved(save => { save["guide"] = 1; save["currentSpeedUpTimes"] = 2; });
        // This uses the winning race's timing (press at 5.25 s, release 3.22 s later), sampled
        // about every 0.2 s. The player's speed must go above 1.1, below 0.7 and above 1.5 at some
        // point.
        string output = host.Run("wait 2.5; click StartUI OnClickStartGameBtn; " + Sample(5.25f) + "press; " + Sample(3.22f) + "release; " + Sample(12f));
        List<float> speeds = output.Split('\n').Where(l => l.EndsWith(" player")).Select(l => float.Parse(Regex.Match(l, "speed=(\\S+)").Groups[1].Value, CultureInfo.InvariantCulture)).ToList();
        Assert.Contains(speeds, v => v > 1.1f);
        Assert.Contains(speeds, v => v < 0.7f);
        Assert.Contains(speeds, v => v > 1.5f);
        Assert.Matches("gold=[1-9]", Player(output));
    }

    [Fact]
    public void SkinListDragsToAChoiceThatSelectPutsOnTheBall()
    {
        string open = "click StartUI OnClickSelectSkinBtn; ";
        string video = "click SelectSkinUI OnClickResidueBtn; ad ok; " + open;
        // Each -300 drag moves the list one skin along. Two rounds of ResidueBtn, ad and reopen
        // are watched before shows[3].
        string output = new Host().Run(Menu + open + "show; drag SelectSkinUI -300; show; click SelectSkinUI OnClickSelectBtn; drag SelectSkinUI -300; show; "
            + video + "drag SelectSkinUI -600; " + video + "show; drag SelectSkinUI 600; click SelectSkinUI OnClickSelectBtn; " + open + "click SelectSkinUI OnClickCloseBtn; show");
        string[] shows = output.Split("\ncamera ");
        // The trailing newline tells an undimmed skin 1 apart from the dimmed, locked skin 2.
        Assert.Contains("raw BallSkinImg: Textures/BallSkins/1\n", shows[0]);
        Assert.Contains("raw BallSkinImg: Textures/BallSkins/2 dim", shows[0]);
        Assert.Contains("image mSelectSKinTran", shows[0]);
        Assert.Contains("text mBookTxt: 到达第 <b>3</b> 关", shows[1]);
        Assert.DoesNotContain("mSelectSKinTran", shows[1]);
        // After select and a further drag, the marker is reported as not shown and the page asks
        // for two ads. After the ads, shows[3] lists skin 3 without dim, and the player still ends
        // on Normal/1.
        Assert.Contains("SelectSkinUI.mSelectSKinTran is not shown", shows[2]);
        Assert.Contains("text mBookTxt: 观看 <b>2</b> 个广告", shows[2]);
        Assert.Contains("raw BallSkinImg: Textures/BallSkins/3\n", shows[3]);
        Assert.Contains("skin=Skins/Balls/Normal/1 player", Player(output));
    }

    [Fact]
    public void FinishAtASkinsLevelPaysRanksAndGivesTheNewCar()
    {
        // At gameLv 3 with the winning timing, the player finishes first. Collecting the new car
        // raises the level to 4.
        Host host = Saved(save => { save["guide"] = 1; save["currentSpeedUpTimes"] = 2; save["gameLv"] = 3; });
        string output = host.Run(Menu + "click StartUI OnClickStartGameBtn; wait 5.25; press; wait 3.24; release; wait 8.5; show; wait 3; show; "
            + "click GameSuccessUI OnClickGatherBtn; wait 1; show; click LockNewSkinUI mCollectBtn; wait 5; show");
        string[] shows = output.Split("\ncamera ");
        Assert.Contains("text mRankTxt: 冠军", shows[0]);
        Assert.Contains("text mUnLockTxt: 恭喜获得新车", shows[1]);
        int coins = int.Parse(Regex.Match(Player(shows[1]), "gold=(\\d+)").Groups[1].Value);
        // With rank 1 and base 16, the expected award is 16 * 5 + 2 * coins, where coins is the
        // player's gold=… reading in that show.
        Assert.Contains("text mGoldTxt: " + GameRuler.AwardRule(1, coins, 16, 2), shows[1]);
        Assert.Contains("page LockNewSkinUI", shows[2]);
        Assert.Contains("text mLevelTxt: 4", shows[3]);
        Assert.Contains("skin=Skins/Balls/Normal/2 player", Player(shows[3]));
        // A fresh run of the same host still shows skin 2, so the unlock was saved.
        Assert.Contains("skin=Skins/Balls/Normal/2 player", Player(host.Run(Menu + "show")));
    }

    [Fact]
    public void FallingOffFailsTheRaceThenUpgradesOfferAVideo()
    {
        // With no steering, the ball falls off within 12 s.
        string output = new Host().Run(Menu + "click StartUI OnClickStartGameBtn; wait 12; show; click GameFailUI OnClickDoubleBtn; ad ok; wait 6; show");
        string[] shows = output.Split("\ncamera ");
        Assert.Contains("state=Die", Player(shows[0]));
        int coins = int.Parse(Regex.Match(Player(shows[0]), "gold=(\\d+)").Groups[1].Value);
        // The fail page offers twice the collected coins. Watching the video brings the fresh
        // save's total to 4 * coins.
        Assert.Contains("text mGoldTxt: +" + 2 * coins, shows[0]);
        Assert.Contains("text mGoldCountTxt: " + 4 * coins, shows[1]);
        Assert.Contains("image mSpeedVideo", shows[1]);
        Assert.DoesNotContain("disabled mSpeedBtn", shows[1]);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Host host = new Host();
        // The sign-in with the toggle on pays 12 without a video. All of these settings must load
        // back in the second run.
        host.Run(Menu + "click MainUI OnClickShakeBtn; click MainUI OnClickSoundBtn; type StartUI mInput Tom; "
            + "click StartUI OnClickSignBtn; click GameSignUI m_SignToggle; click GameSignUI m_SignBtn; wait 6");
        string output = host.Run(Menu + "show");
        Assert.Contains("text mGoldCountTxt: 12", output);
        Assert.Contains("image mShake: UI/Main/shake_1", output);
        Assert.Contains("image mSound: UI/Main/music_0", output);
        Assert.StartsWith("ball Tom ", Player(output));
    }

    [Fact]
    public void DebugPanelWinsVibratesWithTheTypedPatternAndShowsTheRate()
    {
        // The five debug fields set the pattern 0,200,100,200 and the repeat count 3 that
        // ClickShake then sends. ClickWinGame, 3 s into the race, leads to the success page.
        string output = new Host().Run(Menu + "click MainUI OnClickShakeBtn; click TestUI OnEndEditKeyI1 0; click TestUI OnEndEditKeyI2 200; "
            + "click TestUI OnEndEditKeyI3 100; click TestUI OnEndEditKeyI4 200; click TestUI OnEndEditKeyI5 3; click TestUI ClickShake; "
            + "click StartUI OnClickStartGameBtn; wait 3; click TestUI ClickWinGame; wait 7; show");
        Assert.Contains("[android] com.obsabex.ballrun.Tools.ClickShake 0,200,100,200 3", output);
        Assert.Contains("page GameSuccessUI", output);
        // The host advances in 1/60 s frames, so the rate readout is 60.00.
        Assert.Contains("screen fps 60.00", output);
    }
}
