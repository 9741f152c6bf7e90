/*
 * Tests the game's rules by reading config tables, changing the shared save data through
 * Steps.Data, and then driving the game with Play.Run clicks and waits or calling managers
 * directly. Most tests begin with Steps.ToMenu or Steps.StartGame so each one starts from a known
 * scene before changing data. Private members, such as UISpin's GetPrize, are reached through
 * reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The rules the game's jobs rest on: level and skill tables, the save, skill placement, ad
/// conditions, the perfect angle, placing items on a piece and the wheel's weights.
/// </summary>
public class GameRuleTests
{
    [Fact]
    public void LevelsPastTheTableRepeatFromTheFirstType10StageAndSkillRowsGroupByName()
    {
        ConfigManager config = new ConfigManager();
        // level_list: three stages, the first type-10 row in stage 2 (index 1).
        Assert.Equal(new[] { 0, 1, 2, 1, 2, 1, 2 }, new[] { 0, 1, 2, 3, 4, 5, 100 }.Select(l => config.GetLevelConfig(l).stage));
        // Skill rows are keyed by id, with exactly the ids 1 to 12.
        Assert.Equal(Enumerable.Range(1, 12), config.skillConfigs.Keys.OrderBy(k => k));
        SkillConfig score = config.skillConfigs[11];
        Assert.Equal("skill_name_11", score.name);
        // Each level of a skill has its own entry in param1 and levelDesc, three here.
        Assert.Equal(new float[] { 60, 75, 90 }, score.param1);
        Assert.Equal(new[] { "60 degrees", "75 degrees", "90 degrees" }, score.levelDesc);
        Assert.Equal(11, config.GetSkillIndex("skill_name_11"));
    }

    [Fact]
    public void TheSaveRoundTripsThroughPlayerDataJson()
    {
        Steps.ToMenu();
        PlayerData d = Steps.Data;
        // Counters are held in FakeInt and read back with GetValue.
        d.coin = new FakeInt(321);
        d.schedule = 4;
        d.weaponequiped = new FakeInt(2);
        d.highscore = new FakeInt(4500);
        d.mute = 1;
        d.isplay = false;
        d.vibrate = 0;
        d.noAd = 1;
        d.firstPlayGame = 1;
        d.nextSpinTime = 12345678901L;
        d.spinCount = 1;
        d.skillState[5] = 4;
        d.skillLevel[5] = 3;
        d.knifeState[8] = 1;
        // Dropping key 9 checks that loading fills in a missing knife entry with 0.
        d.knifeState.Remove(9);
        Play.Game.m_SaveManager.SaveData();
        string json = PlayerPrefs.GetString("PlayerData");
        // The isplay field is written under the JSON key IsMusic.
        Assert.Contains("\"IsMusic\":false", json);
        Assert.DoesNotContain("isplay", json);

        // Restarting reloads the save from PlayerPrefs, and the wait gives startup time to finish.
        Play.Start(restart: true);
        Play.Run("wait 2.5");
        d = Steps.Data;
        Assert.Equal(new object[] { 321, 4, 2, 4500, 1, false, 0, 1, 1, 12345678901L, 1 },
            new object[] { d.coin.GetValue(), d.schedule, d.weaponequiped.GetValue(), d.highscore.GetValue(), d.mute, d.isplay, d.vibrate, d.noAd, d.firstPlayGame, d.nextSpinTime, d.spinCount });
        Assert.Equal(new[] { "First_open" }, d.firstStats);
        Assert.Equal(new[] { 4, 3, 1, 0 }, new[] { d.skillState[5], d.skillLevel[5], d.knifeState[8], d.knifeState[9] });
        // The skill state count matches the 12 skill ids from the config.
        Assert.Equal(12, d.skillState.Count);
    }

    /// <summary>
    /// Each token is one knife in throwing order: "." means no skill, and "+" joins several skills.
    /// For (5, 6), skill 5 sits on the first two knives and skill 6 on the last three.
    /// </summary>
    [Theory]
    [InlineData(1, 2, "1 . . . 2")]
    [InlineData(0, 3, ". . . . 3")]
    [InlineData(5, 6, "5 5 6 6 6")]
    [InlineData(11, 7, "11 11 11 11 11+7")]
    public void SlotOneSkillsGoOnTheFirstKnivesSlotTwoOnTheLast(int first, int second, string expected)
    {
        Steps.ToMenu();
        // An id of 0 means that slot is left empty.
        foreach (int id in new[] { first, second }.Where(id => id > 0))
        {
            Steps.Data.skillState[id] = id == first ? (int)STATE_TYPE.inuse1 : (int)STATE_TYPE.inuse2;
            Steps.Data.skillLevel[id] = 1;
        }
        Play.Run("click MainCanvas/MainMenuPanel/PlayButton");
        // No knife drawn yet: knifeList from its end is the throwing order.
        var order = Enumerable.Reverse(Steps.Knives.knifeList).Select(k => k.skills.Count == 0 ? "." : string.Join("+", k.skills.Select(s => s.id)));
        Assert.Equal(expected, string.Join(" ", order));
    }

    [Fact]
    public void InterstitialsNeedAStageNoNoAdAndNoneInTheLast45Seconds()
    {
        Steps.ToMenu();
        AdManager ads = Play.Game.adManager;
        int shown = Steps.Count(Advertisement.Requests, "Show(video)");
        // Compares the total number of video shows with the baseline plus the expected extra, and
        // reports the case name on failure.
        System.Action<int, string> expect = (more, why) => Assert.True(shown + more == Steps.Count(Advertisement.Requests, "Show(video)"), why);
        ads.ShowInterstitialAd();
        expect(0, "schedule 0");
        Steps.Data.schedule = 1;
        ads.ShowInterstitialAd();
        expect(1, "schedule 1");
        Play.Run("wait 44");
        ads.ShowInterstitialAd();
        expect(1, "44 s after one showed");
        // Passing true skips the schedule and interval checks, so an ad shows only 44 seconds
        // after the last one.
        ads.ShowInterstitialAd(string.Empty, true);
        expect(2, "checks skipped");
        Play.Run("wait 45.1");
        ads.ShowInterstitialAd();
        expect(3, "45 s after");
        Play.Run("wait 45.1");
        Steps.Data.noAd = 1;
        // Even with the checks skipped, noAd still blocks the ad.
        ads.ShowInterstitialAd(string.Empty, true);
        expect(3, "noAd");
    }

    [Fact]
    public void APerfectCountsAcrossZeroDegrees()
    {
        // Stage 2's first piece has knives stuck at 45 and 315 only.
        Steps.StartGame(d => d.schedule = 1);
        int perfects = 0;
        EventManager.StartListening(EVENT_TYPE.Perfect, _ => perfects++);
        // The second throw is aimed 12 degrees before the first, so it lands just below 360. It
        // can only count as a perfect if the angle gap is measured across 0.
        float first = Steps.ThrowAt(6).angle;
        Assert.Equal(0, perfects);
        float second = Steps.ThrowAt(first - 12).angle;
        Assert.True(second > 340, "landed at " + second);
        Assert.Equal(1, perfects);
    }

    [Fact]
    public void ItemsArePlacedOnTheRimClockwiseFromTheTop()
    {
        Steps.StartGame();
        Piece piece = Steps.Piece;
        Item item = new GameObject("Item").AddComponent<Item>();
        // An angle of -90 at factor 0.4 puts the item at the left, (-3.2, 0), turned 90 degrees
        // about z.
        piece.PlaceItem(item, -90, 0.4f);
        Assert.Equal(-90, item.angle);
        Assert.Equal(-3.2f, item.transform.localPosition.x, 4);
        Assert.Equal(0f, item.transform.localPosition.y, 4);
        Assert.Equal(90f, item.transform.localEulerAngles.z, 3);
        foreach (float a in new float[] { 0, 45, 135, 180, 225, 315 })
        {
            piece.PlaceItem(item, a, 1f);
            // With no arguments, PlaceItem places the item again from its stored angle at
            // curtRadius.
            piece.PlaceItem(item);
            Assert.Equal(a, item.angle, 3);
            Assert.Equal(Piece.curtRadius, ((Vector2)item.transform.localPosition).magnitude, 4);
        }
        // Up is 0 degrees and right is 90, so angles grow clockwise from the top.
        Assert.Equal(new[] { 0f, 90f, 180f, 270f }, new[] { Vector2.up, Vector2.right, Vector2.down, Vector2.left }.Select(v => Mathf.Round(piece.CalLocalAngle(v))));
    }

    [Fact]
    public void WheelPrizesFollowTheirWeights()
    {
        Steps.ToMenu();
        // Only prizes 2 and 7 have weight, at 3:1, so about 3000 of the 4000 draws should be prize
        // 2.
        Play.Game.m_ConfigManager.spinConfig.first_weight = new[] { 0, 0, 3, 0, 0, 0, 0, 1 };
        Play.Game.m_ConfigManager.spinConfig.second_weight = new[] { 0, 0, 0, 0, 0, 1, 0, 0 };
        UISpin wheel = Play.Find("MainCanvas/SpinPanel").GetComponent<UISpin>();
        MethodInfo prize = typeof(UISpin).GetMethod("GetPrize", BindingFlags.NonPublic | BindingFlags.Instance);
        int[] won = new int[8];
        for (int i = 0; i < 4000; i++)
        {
            won[(int)prize.Invoke(wheel, new object[] { true })]++;
        }
        Assert.Equal(4000, won[2] + won[7]);
        Assert.InRange(won[2], 2800, 3200);
        // second_weight has only index 5, so passing false always gives prize 5.
        Assert.Equal(5, (int)prize.Invoke(wheel, new object[] { false }));
    }

    [Fact]
    public void KnifeLotteryTakesNoCoinsOnceATypeIsAllOwned()
    {
        Steps.ToMenu();
        Steps.Data.coin = new FakeInt(1000);
        Play.Run("click MainCanvas/MainMenuPanel/WeaponButton");
        for (int i = 0; i < 4; i++)
        {
            Play.Run("click MainCanvas/SelectSkillPanel/CommonPanel/SpinBtn", "click MainCanvas/WeaponLottery/CloseButton");
        }
        // Type 1 has three knives and the first is owned from the start: two draws, then the button is off.
        Assert.Equal(800, Steps.Data.coin.GetValue());
        Assert.All(new[] { 0, 1, 2 }, i => Assert.NotEqual((int)STATE_TYPE.notown, Steps.Data.knifeState[i]));
    }
}
