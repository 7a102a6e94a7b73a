/*
 * Checks the rules the jobs rest on against the one game that GameFixture starts in this process.
 * The tests share it through the "game" collection, so they also share its state. Timing is driven
 * by Engine.Step, which moves the engine one frame. Some tests put global state back afterwards.
 */
using PEUtils;
using UnityEngine;

// The rules the jobs rest on, run in-process against the started game.
[Collection("game")]
public class RulesTests
{
    [Fact]
    public void AwardRuleMultipliesBaseAwardByRank()
    {
        // Ranks 1 to 4 multiply the third argument by 5, 3, 2 and 1, then add the second argument
        // times the fourth. For example, AwardRule(1, 4, 10, 2) = 50 + 8 = 58. Rank 0 with no
        // coins gives just the third argument.
        Assert.Equal(10 * 5 + 2 * 4, GameRuler.AwardRule(1, 4, 10, 2));
        Assert.Equal(10 * 3 + 2 * 4, GameRuler.AwardRule(2, 4, 10, 2));
        Assert.Equal(10 * 2 + 2 * 4, GameRuler.AwardRule(3, 4, 10, 2));
        Assert.Equal(10 + 2 * 4, GameRuler.AwardRule(4, 4, 10, 2));
        Assert.Equal(10, GameRuler.AwardRule(0, 0, 10, 2));
    }

    [Fact]
    public void ResidueLevelPicksNearestLevelSkinAtOrAbove()
    {
        // Returns the nearest skin unlocked at or above the level, so levels 1 and 3 both give
        // skin 2. Level 21 yields null.
        Assert.Equal(2, GameRuler.ResidueLevel(1).skinId);
        Assert.Equal(2, GameRuler.ResidueLevel(3).skinId);
        Assert.Equal(4, GameRuler.ResidueLevel(4).skinId);
        Assert.Null(GameRuler.ResidueLevel(21));
    }

    [Fact]
    public void GetNameOnlyKeyNeverRepeatsAKey()
    {
        int count = GameFacade.Instance.nameListCount;
        // Keys 0 to count-2 are taken, so count-1 is the only free key. The list is cleared again
        // afterwards so the shared game starts empty.
        GameRuler.nameList.Clear();
        for (int i = 0; i < count - 1; i++)
        {
            GameRuler.nameList.Add(i);
        }
        Assert.Equal(count - 1, GameRuler.GetNameOnlyKey());
        GameRuler.nameList.Clear();
    }

    [Fact]
    public void TimerRunsTasksAfterDelayForTheirCount()
    {
        PETimer timer = new PETimer();
        int once = 0, thrice = 0, forever = 0;
        // The delay defaults to milliseconds and the count to 1. A count of 0 repeats forever.
        timer.AddTimeTask(() => once++, 100);
        timer.AddTimeTask(() => thrice++, 100, PETimeUnit.Millisecond, 3);
        timer.AddTimeTask(() => forever++, 0.1, PETimeUnit.Second, 0);
        float end = Time.time + 0.05f;
        while (Time.time < end)
        {
            Engine.Step();
            timer.Update();
        }
        // Nothing may fire in the first 0.05 s. Over the next second, 0.1 s repeats give about 10
        // runs, and the 9–11 range allows for frame boundaries.
        Assert.Equal(0, once + thrice + forever);
        end = Time.time + 1f;
        while (Time.time < end)
        {
            Engine.Step();
            timer.Update();
        }
        Assert.Equal(1, once);
        Assert.Equal(3, thrice);
        Assert.InRange(forever, 9, 11);
    }

    [Fact]
    public void EventCenterCallsEveryListener()
    {
        int calls = 0;
        // Broadcasting with no listeners must not fail. Afterwards both listeners run once each: 1
        // + 10 = 11.
        EventCenter.Broadcast(EventType.InitSkinScrollRectCenter);
        EventCenter.AddListener(EventType.InitSkinScrollRectCenter, () => calls++);
        EventCenter.AddListener(EventType.InitSkinScrollRectCenter, () => calls += 10);
        EventCenter.Broadcast(EventType.InitSkinScrollRectCenter);
        Assert.Equal(11, calls);
    }

    [Fact]
    public void FacadeSavesThePlayerUnderTheSavedFieldNames()
    {
        GameFacade facade = GameFacade.Instance;
        int gold = GameDatas.GoldCount;
        facade.AddGoldCount(250);
        facade.SetPlayerShake(1);
        facade.SetSignTimeStamp(1234);
        // Reading the saved JSON back into PlayerSaveData checks the field names that
        // Host.EditSave relies on.
        PlayerSaveData saved = JsonUtility.FromJson<PlayerSaveData>(PlayerData.Instance.GetPlayerData());
        Assert.Equal(gold + 250, saved.goldCount);
        Assert.Equal(1, saved.shake);
        Assert.Equal(1234, saved.signTimeStamp);
        Assert.Equal(GameDatas.Name, saved.name);
        Assert.Equal(GameDatas.GameLv, saved.gameLv);
    }

    [Fact]
    public void AnEatenCoinHopsOnceThenFliesUpAndIsGone()
    {
        GameObject coin = GameObject.Find("Gold");
        coin.GetComponent<GoldMono>().PlayerEatGold();
        float top = 0f;
        // A destroyed Unity object tests false, so the loop ends when the coin is gone. Its
        // highest point must lie between 2.9 and 3.
        while (coin)
        {
            top = Mathf.Max(top, coin.transform.position.y);
            Engine.Step();
        }
        Assert.InRange(top, 2.9f, 3f);
    }

    [Fact]
    public void BackgroundMusicTakesTheStoredOrGivenVolume()
    {
        SoundHelper.Instance.SoundValBack = 0.3f;
        SoundHelper.Instance.PlaySound("back1", 1);
        // The looping source is the background-music player.
        AudioSource back = SoundHelper.Instance.GetComponentsInChildren<AudioSource>().Last(s => s.loop);
        Assert.Equal(0.3f, back.volume);
        SoundHelper.Instance.PlaySound("back2", 1, 0.5f);
        Assert.Equal(0.5f, back.volume);
        // The stored volume is set back to 1 for the tests that follow.
        SoundHelper.Instance.SoundValBack = 1f;
    }
}
