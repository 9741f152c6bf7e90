/*
 * End-to-end tests of the game, played through the player's scenes and typed commands. Each test
 * starts or reloads the game through the Play and Steps helpers and drives it with the command
 * strings Program reads (wait, tap, click, drag). It then checks the text that Commands.Screen
 * prints, the game's managers, the raw saved PlayerPrefs string and the logs of the ad and
 * analytics classes. Most paths name objects that Scenes builds. Others, such as panel_skill or
 * Panel(Clone), are objects the game creates at run time, so renaming either side breaks the
 * tests. The logs are static members, so tests count entries before an action and compare against
 * that count rather than against zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test per job of the game, played through the player's scenes and commands.
/// </summary>
public class GameJobTests
{
    /// <summary>
    /// The raw saved string rather than the in-memory PlayerData, so a check for a fragment such as
    /// "\"schedule\":2" proves the value was written out, not only changed.
    /// </summary>
    static string Save
    {
        get { return PlayerPrefs.GetString("PlayerData"); }
    }

    [Fact]
    public void SplashThenMainMenuWithTheKnifeIdling()
    {
        Play.Start();
        // The splash must still be showing at 1.9 s and gone by 2.1 s, so the hand-over to Main
        // falls between the two waits.
        Play.Run("wait 1.9");
        Assert.Contains("scene: Splash", Play.Screen());
        Play.Run("wait 0.2");
        string screen = Play.Screen();
        Assert.Contains("scene: Main", screen);
        Assert.True(Steps.Active("MainCanvas/MainMenuPanel"));
        // Scenes gives the button the text "PLAY" with the key main_play, so "Play" here shows
        // that the language table has replaced the built-in text.
        Assert.Contains("MainMenuPanel/PlayButton/Text: Play", screen);
        Assert.Equal(3, Play.Game.m_ConfigManager.levelConfigs.Count);
        Assert.Equal(new List<string> { "First_open" }, Steps.Data.firstStats);
        Assert.NotNull(GameObject.Find("AudioManager"));
        Assert.True(Play.Printed("[Umeng] Start"));
        // Counted rather than merely found, so a second initialization would fail the test.
        Assert.Equal(1, Steps.Count(Play.Output, "[AdMob] Initialize"));
        // A second start object leaves Global as it is.
        new GameObject("GameStart").AddComponent<GameStart>();
        Play.Run("wait 0.1");
        // A single ani_bossfight clone after the second GameStart and a frame of waiting shows
        // that the extra start object instantiated no second copy of the game's objects.
        Assert.Single(Host.Roots(), go => go.name == "ani_bossfight(Clone)");

        Knife knife = Steps.Knives.startScreenKnife;
        Assert.StartsWith("knife_01", knife.name);
        float y = knife.transform.position.y;
        Play.Run("wait 0.6");
        // The idling start-screen knife must rise by more than 0.1 in 0.6 s, so a knife that stays
        // still fails.
        Assert.True(knife.transform.position.y > y + 0.1f);
    }

    [Fact]
    public void PlayStartsTheSavedStage()
    {
        // Stage 3: its first piece is "piece_3_1,piece_2_1".
        Steps.StartGame(d => d.schedule = 2);
        // schedule is zero-based: 2 starts stage 3, and Screen prints currentStage + 1, giving the
        // "stage 3" checked below.
        Assert.True(Steps.Active("MainCanvas/GameMenuPanel"));
        Assert.False(Steps.Active("MainCanvas/MainMenuPanel"));
        PieceManager pieces = Steps.Pieces;
        // The first piece is picked from the two names in the comma list, so either clone name
        // passes. The rest of the stage is fixed: piece_3_2, then the boss, three pieces in all,
        // hence "piece 1/3".
        Assert.Contains(pieces.pieces[0].name, new[] { "piece_3_1(Clone)", "piece_2_1(Clone)" });
        Assert.Equal(new[] { "piece_3_2(Clone)", "boss_3(Clone)" }, pieces.pieces.Skip(1).Select(p => p.name));
        Assert.Equal("bg_3", Play.Find("MainCanvas/GameMenuPanel").GetComponent<Image>().sprite.name);
        Piece piece = Steps.Piece;
        // The knives already on the target come from the piece's knifesAngle list, in the same
        // order.
        Assert.Equal(piece.knifesAngle, Steps.Knives.knifeOnTarget.Select(k => k.angle));
        Assert.All(Steps.Knives.knifeOnTarget, k => Assert.Equal("knife_01", k.GetComponent<SpriteRenderer>().sprite.name));
        // Every knife of the piece is either waiting in knifeList or ready in currentKnife, and
        // KnifeTitle holds one tip icon per knife.
        Assert.Equal(piece.KnifesCount, Steps.Knives.knifeList.Count + Steps.Knives.currentKnife.Count);
        Assert.Equal(piece.KnifesCount, Play.Find("MainCanvas/GameMenuPanel/KnifeTitle").transform.childCount);
        Assert.Contains("stage 3, piece 1/3, knives left " + piece.KnifesCount, Play.Screen());
    }

    [Fact]
    public void ATapThrowsAKnifeThatSticks()
    {
        Steps.StartGame();
        Knife knife = Steps.ThrowAt(180);
        Assert.Equal(KnifeState.SUCCESS, knife.knifeState);
        Assert.Equal(Steps.Piece.transform, knife.transform.parent);
        // A knife that sticks scores 100.
        Assert.Equal(100, Score.GetScore());
        Assert.True(Steps.Piece.transform.localPosition.y > 0.1f); // trembles
        Assert.Contains(Host.Roots(), go => go.name == "muxie_1(Clone)"); // wood chips
        // ScoreText carries a ChangingNumber in Scenes, so the text is read only after half a
        // second, once it has reached the score.
        Play.Run("wait 0.5");
        Assert.Contains("GameMenuPanel/ScoreText: 100", Play.Screen());
        Image[] column = Play.Find("MainCanvas/GameMenuPanel/KnifeTitle").GetComponentsInChildren<Image>();
        // Stage 1's first piece has five knives (compare the 5 after a continue below). After one
        // throw, the tip column shows four unused icons and one used.
        Assert.Equal(new[] { 4, 1 }, new[] { "knife_notuse", "knife_used" }.Select(s => column.Count(i => i.sprite.name == s)));
        Assert.False(Play.Printed("Exception"));
    }

    [Fact]
    public void QuickTapsGiveCombosAndANearKnifeAPerfect()
    {
        // Stage 1's first piece: knives stuck at 0 and 240, a star at 120, a coin at 300, a fire skill ball at 60.
        Steps.StartGame();
        // 350 degrees is 10 from the knife stuck at 0, near enough for a perfect. The score is
        // then 100 for sticking plus 500 for the perfect.
        Steps.ThrowAt(350);
        Assert.Equal(100 + 500, Score.GetScore());
        Assert.True(Steps.Active("MainCanvas/GameMenuPanel/Perfect"));
        Play.Run("wait 0.1", "tap", "wait 0.05"); // 0.17 s after the last tap
        // Worked example: 600 so far, plus 100 for the stick and 200 for the first combo, gives
        // 900.
        Assert.Equal(600 + 100 + 200, Score.GetScore());
        Assert.NotNull(Play.Find("MainCanvas/GameMenuPanel/ComBo(Clone)"));
        Play.Run("wait 0.1", "tap", "wait 0.05");
        // The next quick tap adds 100 plus a combo bonus one step higher, 300: 900 + 400 = 1300.
        Assert.Equal(900 + 100 + 300, Score.GetScore());
    }

    [Fact]
    public void StarCoinAndSkillBallOnThePiece()
    {
        Steps.StartGame();
        Steps.ThrowAt(120);
        // The star at 120 adds 1000 to the 100 for sticking.
        Assert.Equal(100 + 1000, Score.GetScore());
        Steps.ThrowAt(300);
        Assert.Equal(1, Steps.Data.coin.GetValue());
        Steps.ThrowAt(60);
        Steps.UntilReady();
        // The fire ball hit at 60 is carried by the next knife, so the test waits for that knife
        // before checking its only skill.
        Assert.IsType<Skill_Fire>(Assert.Single(Steps.Knives.currentKnife[0].skills));
    }

    [Fact]
    public void ClearedPiecesAndBossLeadToTheNextStage()
    {
        // Stage 2: knife_08 (index 7) unlocks with it, and a skill is drawn after it. The Knives menu is
        // built before the run.
        const string knives = "MainCanvas/SelectSkillPanel/ScrollView/Content/Panel(Clone)/8";
        Steps.StartGame(d =>
        {
            d.schedule = 1;
            Play.Run("click MainCanvas/MainMenuPanel/WeaponButton", "click MainCanvas/SelectSkillPanel/CommonPanel/CloseButton");
        });
        // Counted now, so only the interstitial shown for clearing this stage is compared at the
        // end.
        int interstitials = Steps.Count(Advertisement.Requests, "Show(video)");
        Steps.ClearPiece();
        Play.Run("wait 0.1");
        // A tenth of a second after the last knife, the cleared piece is already fully
        // transparent.
        Assert.Equal(0f, Steps.Piece.GetComponent<SpriteRenderer>().color.a);
        Assert.Contains(Host.Roots(), go => go.name == "ani_boom(Clone)" && go.activeSelf);
        // The knives that were on the piece are detached and fall with gravity.
        Assert.All(Steps.Knives.knifeOnTarget, k => Assert.True(k.transform.parent != Steps.Piece.transform && k.GetComponent<Rigidbody2D>().gravityScale > 0));
        Play.Run("wait 1.5");
        // currentPiece is zero-based: 1 is the stage's second piece.
        Assert.Equal(1, Steps.Pieces.currentPiece);

        Steps.ClearPiece();
        Play.Run("wait 1.6");
        Assert.Equal(GAME_STATE.OnBossStartAnimation, Global.GameState);
        Assert.True(Steps.Pieces.fightAnimation.activeSelf);
        Steps.ClearPiece();
        Play.Run("wait 1.6");
        Assert.True(Steps.Pieces.defAnimation.activeSelf);
        // Worked example: 100 a knife over pieces of 6, 7 and 9 knives gives a floor of 2200.
        Assert.True(Score.GetLvScore() >= (6 + 7 + 9) * 100);
        Assert.Contains("GameMenuPanel/LvScore: " + Score.GetLvScore(), Play.Screen());
        // The defeat animation is playing, yet schedule is still 1; it becomes 2 only after the
        // lottery below is closed.
        Assert.Equal(1, Steps.Data.schedule);

        Play.Run("wait 4.6");
        Assert.Equal((int)STATE_TYPE.newget, Steps.Data.knifeState[7]);
        Assert.Contains("WeaponLottery/Title: New Skill!", Play.Screen());
        // Before the win no skill had a level, so a sum of 1 means exactly one skill was drawn, at
        // level 1.
        Assert.Equal(1, Steps.Data.skillLevel.Values.Sum());
        Play.Run("click MainCanvas/WeaponLottery/CloseButton", "wait 0.5");
        Assert.Equal(2, Steps.Pieces.currentStage);
        Assert.Contains("\"schedule\":2", Save);
        // Exactly one interstitial was shown for clearing the stage.
        Assert.Equal(interstitials + 1, Steps.Count(Advertisement.Requests, "Show(video)"));

        // The menu shows the knife won, and the main menu marks both prizes as new until the knife's
        // icon is clicked.
        Assert.True(Play.Find(knives + "/newImage").activeSelf);
        Steps.Lose();
        Play.Run("click MainCanvas/DefeatedMenuPanel/HomeButton");
        Assert.Contains("MainMenuPanel/SkillButton/New: NEW", Play.Screen());
        Assert.Contains("MainMenuPanel/WeaponButton/New: NEW", Play.Screen());
        // Only the knife's icon is clicked, so the weapon mark clears while the skill mark stays,
        // as the next two asserts check.
        Play.Run("click MainCanvas/MainMenuPanel/WeaponButton", "click " + knives, "click MainCanvas/SelectSkillPanel/CommonPanel/CloseButton");
        Assert.DoesNotContain("WeaponButton/New", Play.Screen());
        Assert.Contains("SkillButton/New: NEW", Play.Screen());
    }

    [Fact]
    public void AKnifeOnAKnifeOffersAContinue()
    {
        Steps.StartGame();
        // The number of requests before the fail. The continue's request is then read at this
        // index.
        int reward = GMGSDK.GMGSDK.Requests.Count;
        Assert.Equal(KnifeState.FAIL, Steps.ThrowAt(0).knifeState);
        // The continue panel opens about a second after the failed knife.
        Play.Run("wait 1.1");
        Assert.True(Steps.Active("MainCanvas/ResurrectionPanel"));
        Play.Run("wait 3");
        // The slider has a maximum of 8 in Scenes and reads near 5 three seconds on, so it runs
        // down from 8 at about one unit a second.
        Assert.InRange(Play.Find("MainCanvas/ResurrectionPanel/Slider").GetComponent<Slider>().value, 4.6f, 5.2f);
        Play.Run("click MainCanvas/ResurrectionPanel/ContinueBtn", "wait 0.2");
        Assert.Equal(-2, GMGSDK.GMGSDK.Requests[reward]);
        Assert.False(Steps.Active("MainCanvas/ResurrectionPanel"));
        Assert.False(Steps.Piece.pause);
        Steps.UntilReady();
        // The knife lost to the fail is given back: five knives again, as at the start of the
        // piece.
        Assert.Equal(5, Steps.Knives.knifeList.Count + Steps.Knives.currentKnife.Count);

        Steps.ThrowAt(240);
        // The second fail is also given time to open the panel: 1.1 s. The panel still shows 7.5 s
        // later, and a further second closes it into the game-over menu, so the countdown ends
        // between those two waits.
        Play.Run("wait 1.1", "wait 7.5");
        Assert.True(Steps.Active("MainCanvas/ResurrectionPanel"));
        Play.Run("wait 1");
        Assert.False(Steps.Active("MainCanvas/ResurrectionPanel"));
        Assert.True(Steps.Active("MainCanvas/DefeatedMenuPanel"));
    }

    [Fact]
    public void GameOverMenuShowsScoresRewardAndStageButtons()
    {
        Steps.StartGame();
        Steps.ThrowAt(180);
        Steps.Lose();
        Assert.True(Steps.Active("MainCanvas/DefeatedMenuPanel"));
        string screen = Play.Screen();
        Assert.Contains("DefeatedMenuPanel/CurrentScore: 100", screen);
        // The best score is written to the save as soon as the game is lost.
        Assert.Contains("DefeatedMenuPanel/HighScore: Best 100", screen);
        Assert.Contains("\"highscore\":100", Save);

        // The reward is coins or a skill, at random.
        Play.Run("click MainCanvas/DefeatedMenuPanel/AdButton", "wait 0.2");
        // The exclusive or passes only if exactly one reward came: 50 coins or the skill lottery.
        Assert.True(Steps.Data.coin.GetValue() == 50 ^ Steps.Active("MainCanvas/WeaponLottery"));
        Assert.False(Steps.Active("MainCanvas/DefeatedMenuPanel/AdButton"));
        // If the reward was coins, the lottery's CloseButton is not there to click. Commands then
        // prints "nothing to click at" and goes on, so this line serves both outcomes.
        Play.Run("click MainCanvas/WeaponLottery/CloseButton", "click MainCanvas/DefeatedMenuPanel/NextButton");
        Steps.UntilReady();
        // NEXT moves from stage 1 to stage 2 (currentStage 1) and saves schedule 1.
        Assert.Equal(1, Steps.Pieces.currentStage);
        Assert.Contains("\"schedule\":1", Save);

        Steps.Lose();
        screen = Play.Screen();
        Assert.Contains("DefeatedMenuPanel/CurrentScore: 0", screen);
        // The best score stays 100 after a run scoring 0.
        Assert.Contains("DefeatedMenuPanel/HighScore: Best 100", screen);
        Play.Run("click MainCanvas/DefeatedMenuPanel/LastButton");
        Steps.UntilReady();
        // LAST moves back to stage 1 (currentStage 0).
        Assert.Equal(0, Steps.Pieces.currentStage);
        Assert.True(Steps.Active("MainCanvas/GameMenuPanel"));

        Steps.Lose();
        Play.Run("click MainCanvas/DefeatedMenuPanel/HomeButton");
        Assert.True(Steps.Active("MainCanvas/MainMenuPanel"));
        Assert.False(Steps.Active("MainCanvas/DefeatedMenuPanel"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    [InlineData(10)]
    [InlineData(11)]
    [InlineData(12)]
    public void AnEquippedSkillActsInPlay(int id)
    {
        Steps.StartGame(d =>
        {
            // inuse1 puts the skill in the first slot. The level is set as well, since a skill
            // with level 0 would count as not owned in the skill sums the other tests use.
            d.skillState[id] = (int)STATE_TYPE.inuse1;
            d.skillLevel[id] = 1;
            if (id == 12)
            {
                Play.Game.m_ConfigManager.skillConfigs[12].param1[0] = 100; // coin chance in percent
            }
        });
        KnifeManager knives = Steps.Knives;
        Knife first = knives.currentKnife[0];
        Knife stuckAt0 = knives.knifeOnTarget[0];
        Assert.Contains(first.skills, s => s.id == id);
        switch (id)
        {
            case 1: // fire: knocks off the stuck knives within 60 degrees
            case 8: // magic: turns them (within 50 degrees) into coins
                // The knife at 0 is 30 degrees away, inside both fire's 60 and magic's 50 degrees.
                Steps.ThrowAt(30);
                Assert.DoesNotContain(stuckAt0, knives.knifeOnTarget);
                // The piece already holds the coin at 300: fire leaves that one, while magic adds
                // the coin made from the knife at 0.
                Assert.Equal(id == 8 ? 2 : 1, Steps.Piece.GetComponentsInChildren<Coin>().Length);
                break;
            case 2: // ice: the piece turns at half speed until the knife lands
                Assert.Equal(0.5f, Steps.Piece.speedCoefficient);
                Steps.ThrowAt(180);
                Assert.Equal(1f, Steps.Piece.speedCoefficient);
                break;
            case 3: // shadow: a miss costs nothing
                Steps.ThrowAt(0);
                Play.Run("wait 1.2");
                Assert.Equal(GAME_STATE.OnGame, Global.GameState);
                // With shadow, the piece still has all five knives after the miss, and the game
                // goes on.
                Assert.Equal(5, knives.knifeList.Count + knives.currentKnife.Count);
                break;
            case 4: // small
                Assert.Equal(0.5f, first.transform.localScale.x);
                break;
            case 5: // double and triple: two or three knives fly at once; the volley passes only if all stick
            case 6:
                // double gives 5 - 3 = 2 knives at once; triple gives 6 - 3 = 3.
                Assert.Equal(id - 3, knives.currentKnife.Count);
                Steps.ThrowAt(id == 5 ? 180 : 20); // at 20 one side knife of three hits the knife at 0
                Play.Run("wait 0.1");
                // The two knives already on the piece plus two: for double, both stick at 180; for
                // triple at 20, two stick and one fails. That fail sends triple to the continue
                // panel.
                Assert.Equal(4, knives.knifeOnTarget.Count);
                Assert.Equal(id == 6, Global.GameState == GAME_STATE.OnResurrectioning);
                break;
            case 7: // giant: breaks the knife it hits and sticks
                Assert.Equal(1.5f, first.transform.localScale.x);
                Steps.ThrowAt(0);
                Assert.Equal(KnifeState.SUCCESS, first.knifeState);
                Assert.DoesNotContain(stuckAt0, knives.knifeOnTarget);
                break;
            case 9: // glass: scores, then shatters and leaves its spot free
            case 10: // star: becomes a star on the piece
                Steps.ThrowAt(180);
                Play.Run("wait 0.3");
                // A destroyed Unity object compares equal to null.
                Assert.True(first == null);
                Assert.Equal(2, knives.knifeOnTarget.Count);
                // Only the knives at 0 and 240 stay, as the thrown knife is gone. The star at 120
                // is still there, and the star skill adds a second one.
                Assert.Equal(id == 10 ? 2 : 1, Steps.Piece.GetComponentsInChildren<Star>().Length);
                Assert.Equal(100, Score.GetScore());
                break;
            case 11: // score: every knife; one landing within 60 degrees of another scores 1000 more
            case 12: // coin: every knife; a landing knife gives a coin (its chance made certain here)
                Assert.All(knives.knifeList, k => Assert.Contains(k.skills, s => s.id == id));
                Steps.ThrowAt(30);
                // 30 degrees is within 60 of the knife at 0, so the score skill gives 100 + 1000 =
                // 1100.
                Assert.Equal(id == 11 ? 1100 : 100, Score.GetScore());
                Assert.Equal(id == 12 ? 1 : 0, Steps.Data.coin.GetValue());
                break;
        }
    }

    [Fact]
    public void SkillAndWeaponMenu()
    {
        const string menu = "MainCanvas/SelectSkillPanel/";
        const string skills = menu + "ScrollView/Content/panel_skill/";
        const string common = menu + "CommonPanel/";
        Steps.ToMenu();
        // 150 coins pay for one 100-coin weapon lottery and leave 50, too few for a second.
        Steps.Data.coin = new FakeInt(150);
        foreach (int id in new[] { 3, 4, 5 })
        {
            Steps.Data.skillState[id] = (int)STATE_TYPE.own;
            Steps.Data.skillLevel[id] = 1;
            // A luckyWeight of 0 keeps skills 3, 4 and 5 out of the video lottery below, so
            // exactly one other skill turns newget.
            Play.Game.m_ConfigManager.skillConfigs[id].luckyWeight = 0;
        }
        Play.Run("click MainCanvas/MainMenuPanel/SkillButton");
        Assert.True(Steps.Active(menu + "SkillPanel"));
        Assert.False(Steps.Active(menu + "KnifePanel"));

        // A skill lottery by video; the menu shows the skill won at once.
        int levels = Steps.Data.skillLevel.Values.Sum();
        Play.Run("click " + common + "Skill/SkillAdsBtn", "wait 0.2");
        Assert.Contains("WeaponLottery/Title: New Skill!", Play.Screen());
        Assert.Equal(levels + 1, Steps.Data.skillLevel.Values.Sum());
        int drawn = Steps.Data.skillState.Single(kv => kv.Value == (int)STATE_TYPE.newget).Key;
        // The skill page lists skills by id, and the drawn skill already shows LV.1.
        Assert.Contains("panel_skill/" + drawn + "/skill_level_bg/Text: LV.1", Play.Screen());
        Play.Run("click MainCanvas/WeaponLottery/CloseButton");

        // Equipped by click into slot 1, then slot 2; with both full the slots shake; a click unequips.
        Play.Run("click " + skills + "3", "click " + skills + "4", "click " + skills + "5");
        // States compared as numbers: the clicks show 3 for the first slot, 4 for the second and 2
        // for owned. Skill 5 stays 2 because both slots were full.
        Assert.Equal(new[] { 3, 4, 2 }, new[] { 3, 4, 5 }.Select(id => Steps.Data.skillState[id]));
        // A full slot shakes, moving its icon off x = 0.
        Assert.NotEqual(0f, Play.Find(menu + "SkillPanel/SkillBar1/IconParent/SkillBarIcon").transform.localPosition.x);
        Play.Run("click " + skills + "3");
        Assert.Equal(2, Steps.Data.skillState[3]);
        // Dragged onto slot 1, then onto slot 2 (whose skill goes back).
        Play.Run("drag " + skills + "5 " + menu + "SkillPanel/SkillBar1/IconParent/SkillBarIcon", "wait 0.1");
        Play.Run("drag " + skills + "3 " + menu + "SkillPanel/SkillBar2/IconParent/SkillBarIcon", "wait 0.1");
        // After dragging 5 into slot 1 and 3 into slot 2, skill 4, which held slot 2, goes back to
        // owned: 3→4, 4→2, 5→3.
        Assert.Equal(new[] { 4, 2, 3 }, new[] { 3, 4, 5 }.Select(id => Steps.Data.skillState[id]));

        // A swipe to the left turns to the first weapon page; the arrows turn pages.
        Play.Run("drag " + menu + "ScrollView " + common + "LeftButton", "wait 0.5");
        Assert.True(Steps.Active(menu + "KnifePanel"));
        Assert.False(Steps.Active(common + "Skill/SkillAdsBtn"));
        Assert.Contains("CommonPanel/WeaponType: Common Knives", Play.Screen());
        Play.Run("click " + common + "RightButton");
        // The arrows move one weapon type at a time: Common, then Rare, and back.
        Assert.Contains("CommonPanel/WeaponType: Rare Knives", Play.Screen());
        Play.Run("click " + common + "LeftButton");

        // A weapon lottery for 100 coins; with 50 left it does nothing.
        Play.Run("click " + common + "SpinBtn", "wait 0.1");
        // 150 - 100 = 50.
        Assert.Equal(50, Steps.Data.coin.GetValue());
        int won = new[] { 1, 2 }.Single(i => Steps.Data.knifeState[i] == (int)STATE_TYPE.newget);
        Assert.Contains("WeaponLottery/Title: New Knife!", Play.Screen());
        Play.Run("click MainCanvas/WeaponLottery/CloseButton", "click " + common + "SpinBtn");
        // With 50 coins the second click changes nothing and opens no lottery.
        Assert.Equal(50, Steps.Data.coin.GetValue());
        Assert.False(Steps.Active("MainCanvas/WeaponLottery"));

        // An owned weapon is equipped (icons are named by weapon id); a locked one is only previewed.
        Play.Run("click " + menu + "ScrollView/Content/Panel(Clone)/" + (won + 1));
        Assert.Equal(won, Steps.Data.weaponequiped.GetValue());
        // The start-screen knife follows the equipped weapon at once, named one above its index.
        Assert.StartsWith("knife_0" + (won + 1), Steps.Knives.startScreenKnife.name);
        Play.Run("click " + menu + "ScrollView/Content/Panel(Clone)/7");
        // Icon 7 is a locked knife, so only its unlock tip shows. Show prints a newline as \n,
        // which the assert writes escaped.
        Assert.Contains("LockTip/LockTipText: UNLOCK\\nSTAGE 1", Play.Screen());
        Assert.Equal(won, Steps.Data.weaponequiped.GetValue());

        // A video for coins.
        Play.Run("click " + common + "AdsBtn", "wait 0.2");
        // The coin video adds 50: 50 → 100.
        Assert.Equal(100, Steps.Data.coin.GetValue());

        // Pages turned back and forth quickly leave no flying icon behind, and the skill slots show.
        Play.Run("click " + common + "LeftButton", "wait 0.6", "click " + common + "RightButton", "click " + common + "LeftButton");
        Play.Run("click " + common + "RightButton", "wait 0.6");
        Assert.False(Play.Printed("Exception"));
        // The quick turns, the last two with no wait between, must leave no Icon1 clone behind
        // under the menu.
        Assert.Null(Play.Find(menu + "Icon1(Clone)"));
        Assert.True(Play.Find(menu + "SkillPanel/SkillBar1/IconParent").activeSelf);
    }

    [Fact]
    public void PrizeWheel()
    {
        const string wheel = "MainCanvas/SpinPanel/";
        Steps.ToMenu();
        // The free spin wins 200 coins (prize 6), the bonus spin the wheel knife (prize 1).
        Play.Game.m_ConfigManager.spinConfig.first_weight = new[] { 0, 0, 0, 0, 0, 0, 1, 0 };
        Play.Game.m_ConfigManager.spinConfig.second_weight = new[] { 0, 1, 0, 0, 0, 0, 0, 0 };
        Play.Run("click MainCanvas/MainMenuPanel/SpinButton");
        // Before any spin only the spin button shows; bonus and thanks appear after spins.
        Assert.Equal(new[] { true, false, false }, new[] { "SpinButton", "BonusButton", "ThanksButton" }.Select(b => Steps.Active(wheel + b)));
        Play.Run("click " + wheel + "SpinButton", "wait 4.1");
        Assert.Equal(200, Steps.Data.coin.GetValue());
        // The next free spin is 360 minutes away, with up to 5 s of slack for the time the spin
        // took.
        Assert.InRange(Steps.Data.nextSpinTime - TimeUtil.GetTimeStamp(), 360 * 60 - 5, 360 * 60);
        // The timer shows 6:00:00 or a few seconds less, depending on when it was drawn.
        Assert.Matches(@"SpinPanel/Timer: (6:00:00|5:59:5\d)", Play.Screen());
        Assert.True(Steps.Active(wheel + "BonusButton"));

        Play.Run("click " + wheel + "BonusButton", "wait 4.1");
        // The wheel's knife is one of indexes 8 and 9, and exactly one of them becomes newget.
        Assert.Single(new[] { 8, 9 }, i => Steps.Data.knifeState[i] == (int)STATE_TYPE.newget);
        Assert.Contains("WeaponLottery/Title: New Knife!", Play.Screen());
        Play.Run("click MainCanvas/WeaponLottery/CloseButton", "click " + wheel + "ThanksButton");
        Assert.False(Steps.Active("MainCanvas/SpinPanel"));
        Assert.NotNull(Steps.Knives.startScreenKnife);

        // Locked for spin_duration (360 minutes): the spin button does nothing.
        Play.Run("click MainCanvas/MainMenuPanel/SpinButton", "click " + wheel + "SpinButton", "wait 4.1");
        Assert.Equal(200, Steps.Data.coin.GetValue());
        // The locked spin button pays nothing, yet the thanks button shows.
        Assert.True(Steps.Active(wheel + "ThanksButton"));
    }

    [Fact]
    public void SoundAndVibrationToggles()
    {
        const string settings = "MainCanvas/SettingMenuPanel/";
        Steps.ToMenu();
        Play.Run("click MainCanvas/MainMenuPanel/SettingButton");
        string screen = Play.Screen();
        // Show prints a button's sprite name after "button", so btn_on and btn_off reveal the
        // toggle's state.
        Assert.Contains(settings + "SoundButton [button, btn_on]", screen);
        Assert.Contains(settings + "ShakeButton [button, btn_on]", screen);
        Play.Run("click " + settings + "SoundButton");
        Assert.Contains(settings + "SoundButton [button, btn_off]", Play.Screen());
        // One click on the sound button saves both mute 1 and IsMusic false.
        Assert.Contains("\"mute\":1", Save);
        Assert.Contains("\"IsMusic\":false", Save);
        Play.Run("click " + settings + "ShakeButton");
        Assert.Contains(settings + "ShakeButton [button, btn_off]", Play.Screen());
        Assert.Contains("\"vibrate\":0", Save);
        Play.Run("click " + settings + "ReturnButton");
        Assert.True(Steps.Active("MainCanvas/MainMenuPanel"));

        Steps.ToMenu(restart: true);
        Play.Run("click MainCanvas/MainMenuPanel/SettingButton");
        // After a restart, both toggles are read back off from the save.
        Assert.Contains(settings + "SoundButton [button, btn_off]", Play.Screen());
        Assert.Contains(settings + "ShakeButton [button, btn_off]", Play.Screen());
    }

    [Fact]
    public void SignInMenuOnceARun()
    {
        const string signIn = "MainCanvas/SignInMenuPanel";
        Play.Start();
        // 2.5 s is past the splash (about 2 s), and the sign-in panel opens with the main menu.
        Play.Run("wait 2.5");
        Assert.True(Steps.Active(signIn));
        Assert.False(Steps.Active(signIn + "/OKButton"));
        Play.Run("click " + signIn + "/TripleButton");
        // TRIPLE hides both claim buttons and shows only OK.
        Assert.Equal(new[] { false, false, true }, new[] { "TripleButton", "GetButton", "OKButton" }.Select(b => Steps.Active(signIn + "/" + b)));
        Play.Run("click " + signIn + "/OKButton");
        Assert.False(Steps.Active(signIn));
        Play.Run("click MainCanvas/MainMenuPanel/SettingButton", "click MainCanvas/SettingMenuPanel/ReturnButton");
        Assert.True(Steps.Active("MainCanvas/MainMenuPanel"));
        // Coming back to the main menu from the settings does not reopen the sign-in panel in the
        // same run.
        Assert.False(Steps.Active(signIn));
    }

    [Fact]
    public void LabelsFollowTheLanguageTable()
    {
        Steps.ToMenu();
        Assert.Contains("MainMenuPanel/PlayButton/Text: Play", Play.Screen());
        // The table has English only: a second language is added, and a label whose key it lacks.
        LangManager lang = Play.Game.m_LangManager;
        foreach (LangItem item in lang.m_langs.Values)
        {
            // Each key gets a "de" text: its English text in brackets, so a translated label is
            // easy to tell from an untranslated one.
            item.translations["de"] = "[" + item.translations["en"] + "]";
        }
        GameObject extra = new GameObject("Extra", typeof(RectTransform));
        extra.SetActive(false);
        extra.transform.SetParent(Play.Find("MainCanvas/MainMenuPanel").transform, false);
        extra.AddComponent<Text>().text = "As it is";
        extra.AddComponent<LangLabelHelper>().key = "no_such_key";
        // The object is activated only after its text and key are set, since Unity runs a
        // component's start-up code on an inactive object only when it becomes active.
        extra.SetActive(true);

        lang.ChangeLang("de");
        string screen = Play.Screen();
        Assert.Contains("MainMenuPanel/PlayButton/Text: [Play]", screen);
        // A key missing from the table leaves the label's own text.
        Assert.Contains("MainMenuPanel/Extra: As it is", screen);
        Play.Run("click MainCanvas/MainMenuPanel/SettingButton");
        // A panel first opened after the change also shows the new language.
        Assert.Contains("SettingMenuPanel/Title: [Settings]", Play.Screen());
    }

    [Fact]
    public void TheCoinCounterRunsUpAndCoinsFlyToIt()
    {
        Steps.ToMenu();
        Play.Run("click MainCanvas/MainMenuPanel/WeaponButton", "click MainCanvas/SelectSkillPanel/CommonPanel/AdsBtn", "wait 0.4");
        Text coins = Play.Find("MainCanvas/GoldPanel/CoinText").GetComponent<Text>();
        Transform canvas = Play.Find("MainCanvas").transform;
        System.Func<int> flying = () => canvas.Cast<Transform>().Count(t => t.name == "coin" && t.gameObject.activeSelf);
        // 0.4 s after the 50-coin video, the counter is partway up, neither 0 nor 50.
        Assert.InRange(int.Parse(coins.text), 1, 49);
        // Twenty coin objects fly straight under the canvas. They are counted by name among its
        // direct children, so only active ones count.
        Assert.Equal(20, flying());
        Play.Run("wait 1.2");
        // After another 1.2 s the counter has reached 50 and every flying coin is gone.
        Assert.Equal("50", coins.text);
        Assert.Equal(0, flying());
    }

    [Fact]
    public void AdsGoThroughTheAdStandIns()
    {
        System.Func<string, int> shown = what => Steps.Count(Advertisement.Requests, what);
        int banners = Steps.Count(GoogleMobileAds.Api.MobileAds.Requests, "BannerView.Show");
        int interstitials = shown("Show(video)"), rewards = shown("Show(rewardedVideo)");
        Steps.StartGame(d => d.schedule = 1);
        Assert.Equal(banners + 1, Steps.Count(GoogleMobileAds.Api.MobileAds.Requests, "BannerView.Show"));
        // A continue plays a reward video; a game over at stage 2 an interstitial, Home within 45 s none.
        Steps.ThrowAt(Steps.Knives.knifeOnTarget[0].angle);
        Play.Run("wait 1.1", "click MainCanvas/ResurrectionPanel/ContinueBtn", "wait 0.2");
        Assert.Equal(rewards + 1, shown("Show(rewardedVideo)"));
        Steps.Lose();
        Assert.Equal(interstitials + 1, shown("Show(video)"));
        Play.Run("click MainCanvas/DefeatedMenuPanel/HomeButton");
        Assert.Equal(interstitials + 1, shown("Show(video)"));

        // With noAd, neither a banner nor an interstitial.
        Steps.Data.noAd = 1;
        // noAd is saved before the restart, so the reloaded game reads it from the save.
        Play.Game.m_SaveManager.SaveData();
        Steps.ToMenu(restart: true);
        Play.Run("click MainCanvas/MainMenuPanel/PlayButton");
        Steps.UntilReady();
        Steps.Lose();
        // Starting a game and losing it added neither a banner nor an interstitial.
        Assert.Equal(banners + 1, Steps.Count(GoogleMobileAds.Api.MobileAds.Requests, "BannerView.Show"));
        Assert.Equal(interstitials + 1, shown("Show(video)"));
    }

    [Fact]
    public void AnalyticsEvents()
    {
        int umeng = Umeng.Analytics.Logged.Count;
        Steps.StartGame();
        // Starting a game logs exactly one event.
        Assert.Equal(umeng + 1, Umeng.Analytics.Logged.Count);
        Steps.ThrowAt(180);
        Steps.ThrowAt(90);
        // Two throws, yet the first-throw event is printed once.
        Assert.Equal(1, Steps.Count(Play.Output, "[Firebase] First_FlyKnife"));
        Steps.Lose();
        Assert.True(Play.Printed("[Firebase] Failed level=1,1"));
        Assert.True(Play.Printed("[Firebase] First_Failed"));
        Play.Run("click MainCanvas/DefeatedMenuPanel/AdButton", "wait 0.2");
        Assert.True(Play.Printed("[Firebase] Reward_Finish"));
        // Nothing in the game calls AdjustEvent yet; its name mapping is called as the SDK's users would.
        Play.Game.m_SocialAndStats.AdjustEvent("First_open");
        Play.Game.m_SocialAndStats.AdjustEvent("Unmapped");
        // The last two names tracked: First_open is sent as its mapped token, and an unknown name
        // is sent unchanged.
        Assert.Equal(new[] { "k7d2q1", "Unmapped" }, com.adjust.sdk.Adjust.Tracked.Skip(com.adjust.sdk.Adjust.Tracked.Count - 2));

        Steps.ToMenu(restart: true);
        Play.Run("click MainCanvas/MainMenuPanel/PlayButton");
        Steps.ThrowAt(180);
        Assert.False(Play.Printed("First_open"));
        // After the restart and another throw, neither first-time event is printed again.
        Assert.False(Play.Printed("First_FlyKnife"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        // 200 + 20 coins from the wheel, a skill by video, a weapon for 100 coins equipped, sound off,
        // a high score of 100 and stage 2 reached.
        Steps.ToMenu();
        Play.Game.m_ConfigManager.spinConfig.first_weight = new[] { 0, 0, 0, 0, 0, 0, 1, 0 };
        // A single 1 in each weight array fixes the prizes: 200 coins from the free spin and 20
        // from the bonus spin, 220 in all.
        Play.Game.m_ConfigManager.spinConfig.second_weight = new[] { 1, 0, 0, 0, 0, 0, 0, 0 };
        Play.Run("click MainCanvas/MainMenuPanel/SpinButton", "click MainCanvas/SpinPanel/SpinButton", "wait 4.1");
        Play.Run("click MainCanvas/SpinPanel/BonusButton", "wait 4.1", "click MainCanvas/SpinPanel/ThanksButton");
        Play.Run("click MainCanvas/MainMenuPanel/SkillButton", "click MainCanvas/SelectSkillPanel/CommonPanel/Skill/SkillAdsBtn", "wait 0.2");
        // The right arrow turns from the skill page to the first weapon page, where SpinBtn buys a
        // weapon for 100 coins: 220 - 100 = 120.
        Play.Run("click MainCanvas/SelectSkillPanel/CommonPanel/RightButton", "click MainCanvas/SelectSkillPanel/CommonPanel/SpinBtn");
        int won = new[] { 1, 2 }.Single(i => Steps.Data.knifeState[i] == (int)STATE_TYPE.newget);
        Play.Run("click MainCanvas/SelectSkillPanel/ScrollView/Content/Panel(Clone)/" + (won + 1), "click MainCanvas/SelectSkillPanel/CommonPanel/CloseButton");
        Play.Run("click MainCanvas/MainMenuPanel/SettingButton", "click MainCanvas/SettingMenuPanel/SoundButton", "click MainCanvas/SettingMenuPanel/ReturnButton");
        Play.Run("click MainCanvas/MainMenuPanel/PlayButton");
        Steps.ThrowAt(180);
        Steps.Lose();
        Play.Run("click MainCanvas/DefeatedMenuPanel/NextButton");
        // Joins every saved field the test touched into one string, so a field lost or changed by
        // the reload makes the two strings differ.
        System.Func<string> progress = () =>
        {
            PlayerData d = Steps.Data;
            return string.Join(" ", d.schedule, d.coin.GetValue(), d.weaponequiped.GetValue(), d.highscore.GetValue(), d.nextSpinTime, d.mute, d.isplay,
                string.Join(",", d.knifeState.Values), string.Join(",", d.skillState.Values), string.Join(",", d.skillLevel.Values));
        };
        string before = progress();
        // schedule 1 after NEXT, 120 coins, the won weapon equipped and a high score of 100.
        Assert.StartsWith("1 120 " + won + " 100 ", before);

        Steps.ToMenu(restart: true);
        Assert.Equal(before, progress());
        // The coin counter starts at the loaded 120 and does not count up from 0.
        Assert.Contains("GoldPanel/CoinText: 120", Play.Screen());
        Assert.StartsWith("knife_0" + (won + 1), Steps.Knives.startScreenKnife.name);
    }
}
