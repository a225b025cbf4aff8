/*
 * Plays the game end to end through Play. Each test launches it with a mode, platform and package
 * on the command line and a set of saved "Key=value" preferences. It then drives the game with
 * scripted waits, clicks, stick presses, drags and key presses, and checks panels, labels, the
 * active scene and saved values. Start and Restart reset the engine and the static game state
 * first, so each test runs from its own launch, and Play switches off parallel runs. Waits fall
 * just before and just after the menu and scene animations that the asserts check.
 */
using System.Linq;
using QFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test a job of the game, played through the start.</summary>
public class JobTests
{
    /// <summary>
    /// Developing opens the menu alone. Test and Production also open the guide panel, since
    /// nothing saved marks the guide as done, and keep the menu's Setting button hidden while the
    /// guide runs.
    /// </summary>
    [Theory]
    [InlineData("Developing", false)]
    [InlineData("Test", true)]
    [InlineData("Production", true)]
    public void LaunchSavesFirstTimeDefaultsAndOpensTheMenuOrTheGuide(string mode, bool guide)
    {
        Start("--mode", mode);
        // With nothing saved, launch writes these four switches as true and the language as index
        // 0.
        Assert.All(new[] { "FristTime", "ScreenEffect", "BGMusic", "MusicEffect" }, key => Assert.True(GameDataManager.GetBool(key)));
        Assert.Equal(0, GameDataManager.GetInt("Language"));
        Assert.True(Find("MainPlane"));
        // Find gives null for a missing panel, and comparing with true goes through Unity's
        // object-to-bool conversion, so a missing or destroyed panel counts as false.
        Assert.Equal(guide, Find("FreshPlane") == true);
        Assert.Equal(!guide, Shown("MainPlane/MoveGroup/Setting"));
    }

    [Fact]
    public void MenuShowsGoldRankAndBestScoreThenStartAfterTheSlide()
    {
        // Grand=2 picks the third entry of DataBase.Grands as the shown rank name.
        Restart(new[] { "Gold=120", "Grand=2", "Score=33" });
        Do("wait 0.1");
        Assert.Equal("120", Label("MainPlane/Gold/GoldNumber"));
        Assert.Equal(DataBase.Grands[2], Label("MainPlane/Grand/GrandText"));
        Assert.Equal("33", Label("MainPlane/Score/ScoreNumber"));
        // StartGame is still hidden at 0.1 seconds and shows by 2.6. By then the MoveGroup slide
        // has ended with its x at half the integer-divided screen width, to one decimal place.
        Assert.False(Shown("MainPlane/StartGame"));
        Do("wait 2.5");
        Assert.True(Shown("MainPlane/StartGame"));
        Assert.Equal(Screen.width / 2, Find("MainPlane/MoveGroup").transform.position.x, 1);
    }

    [Fact]
    public void ChangeModeLoadsTheOtherScene()
    {
        Start();
        // The mode flips at the click. The switch to scene "001" lands within the next 2.1
        // seconds, after which the mask is gone. A second click returns to Normal and to scene
        // "01" with the menu loaded.
        Do("wait 2.6", "click ChangeMode");
        Assert.Equal(GameMode.Endless, DataBase.CurrentMode);
        Assert.Equal("无尽模式", Label("MainPlane/Mesk/Text"));
        Do("wait 2.1");
        Assert.Equal("001", SceneManager.GetActiveScene().name);
        Assert.False(Shown("MainPlane/Mesk"));
        Do("click ChangeMode", "wait 2.1");
        Assert.Equal(GameMode.Normal, DataBase.CurrentMode);
        Assert.Equal("01", SceneManager.GetActiveScene().name);
        Assert.True(Find("MainPlane"));
    }

    [Fact]
    public void EndlessAsksForGoldOnProductionAndroidWhiteThenStarts()
    {
        // Fresh=1 skips the guide. With 100 gold saved, the endless start on this build is
        // refused: the Hit dialog opens with its gold offer, no TouchPlane round begins, and
        // HitLeft only closes the dialog.
        Restart(new[] { "Fresh=1", "Gold=100" }, "--mode", "Production", "--platform", "Android", "--package", "White");
        Do("wait 2.6", "click ChangeMode", "wait 2.1", "click StartGame");
        Assert.True(Shown("MainPlane/Hit"));
        Assert.Equal("获得3000金币", Label("MainPlane/Hit/HitText"));
        Assert.False(Find("TouchPlane"));
        Do("click HitLeft");
        Assert.False(Shown("MainPlane/Hit"));
        // Raising the saved gold to 3000 straight through PlayerPrefs is enough for the second
        // StartGame to open the round.
        PlayerPrefs.SetInt("Gold", 3000);
        Do("click StartGame");
        Assert.True(Find("TouchPlane"));
        Assert.False(Find("MainPlane"));
    }

    [Fact]
    public void BuyingGoldIsUnpaidUnlessThePhonePays()
    {
        Restart(new[] { "Fresh=1" }, "--mode", "Production", "--platform", "Android", "--package", "White");
        // GoldPayBT opens a dialog and HitRight confirms it; while Paid is false, the purchase
        // credits nothing.
        Do("wait 0.1", "click GoldPayBT", "click HitRight");
        Assert.Equal(0, GameDataManager.GetInt("Gold"));
        // With Paid set, the same clicks credit 3000 gold, and the menu's gold label follows
        // without the menu being reopened.
        AndroidJavaObject.Paid = true;
        Do("click GoldPayBT", "click HitRight");
        Assert.Equal(3000, GameDataManager.GetInt("Gold"));
        Assert.Equal("3000", Label("MainPlane/Gold/GoldNumber"));
    }

    [Fact]
    public void SettingsConfirmSavesAndAppliesCancelDrops()
    {
        Start();
        Do("wait 0.1", "click Setting");
        Assert.Equal("简体中文", Label("SettingPlane/Language/LanguageText"));
        Do("click LanguageAdd", "click LanguageAdd", "click BGMusicReduce", "click MusicEffectReduce");
        Assert.Equal("English", Label("SettingPlane/Language/LanguageText"));
        Assert.Equal("Cross", Find("SettingPlane/BGMusic/BGMusicImage").GetComponent<Image>().sprite.name);
        // Confirm saves language index 1 and BGMusic off, mutes every AudioSource on the audio
        // manager, and returns to the menu.
        Do("click Confirm");
        Assert.Equal(1, GameDataManager.GetInt("Language"));
        Assert.False(GameDataManager.GetBool("BGMusic"));
        Assert.True(Audio.All(a => a.mute));
        Assert.True(Find("MainPlane"));
        // Cancel keeps nothing from this visit: ScreenEffect stays on, BGMusic stays off although
        // BGMusicAdd was clicked, and the first AudioSource stays muted.
        Do("click Setting", "click ScreenEffectReduce", "click BGMusicAdd", "click Cancel");
        Assert.True(GameDataManager.GetBool("ScreenEffect"));
        Assert.False(GameDataManager.GetBool("BGMusic"));
        Assert.True(Audio[0].mute);
        // Null keeps the prefs file this run wrote, so the relaunch shows the language that
        // Confirm saved.
        Restart(null);
        Do("wait 0.1", "click Setting");
        Assert.Equal("English", Label("SettingPlane/Language/LanguageText"));
    }

    [Fact]
    public void GuideStepsInOrderThenSavesFreshAndReturnsToTheMenu()
    {
        Start("--mode", "Test");
        Do("wait 0.1");
        Assert.Equal("击屏幕进入游戏", Label("FreshPlane/Hint/HintText"));
        Do("wait 2.1", "click StartGame");
        Assert.Equal("请使用摇杆来控制斩击方向", Label("FreshPlane/Hint/HintText"));
        string[] hints = new string[2];
        // Each of the next two steps ends after one sideways swing at its target, when FreshPlane
        // comes back showing the following step's hint.
        for (int step = 0; step < 2; step++)
        {
            RunUntil(() => Target);
            Swing(1, 0);
            RunUntil(() => Find("FreshPlane"));
            hints[step] = Label("FreshPlane/Hint/HintText");
        }
        Assert.Equal(new[] { "快速斩击击破全部西瓜吧", "注意不要击中禁物（橙子）" }, hints);
        // The last step wants three swings that cut a watermelon and spare the orange. A swing
        // that cuts and then swings at nothing, and one in which the stick is left alone, fail.
        for (int i = 0; i < 5; i++)
        {
            Assert.False(Find("MainPlane"));
            // Each swing waits until the target's x is at least -1.5, so it is timed to the
            // target's approach; RunUntil fails the test after 20 seconds.
            RunUntil(() => Target && Target.transform.position.x >= -1.5f);
            if (i != 2) Swing(0, 1);
            // On pass 0, a second swing 0.35 seconds after the cut hits nothing and spoils that
            // pass.
            if (i == 0) Do("wait 0.35", "press", "drag 0 1", "release");
            RunUntil(() => !Target);
        }
        // Finishing the guide saves Fresh, removes TouchPlane and shows the Setting button that
        // was hidden during the guide.
        RunUntil(() => Find("MainPlane"));
        Assert.True(GameDataManager.GetBool("Fresh"));
        Assert.False(Find("TouchPlane"));
        Assert.True(Shown("MainPlane/MoveGroup/Setting"));
    }

    [Fact]
    public void NormalRoundScoresCostsHealthAndPointsThenLoadsTheNextLevel()
    {
        StartRound();
        float full = Health;
        Swing(0, 1); // the target is still far from the slicer
        // The early swing costs health within 3 seconds and shows the miss label.
        Do("wait 3");
        Assert.True(Health < full);
        Assert.Equal("空砍", Label("TouchPlane/SpicalHit"));
        Swing(1, 0);
        int score = Score;
        Assert.True(score > 0);
        // Space ends the first level, so scene "02" loads, and cutting that level's first target
        // takes score away.
        Do("key space");
        RunUntil(() => SceneManager.GetActiveScene().name == "02");
        RunUntil(() => Target);
        Swing(1, 0); // the second level's orange
        Do("wait 0.1");
        Assert.True(Score < score);
    }

    [Fact]
    public void EndlessRoundSpawnsRoundTheCentreAndMovesIn()
    {
        Start();
        Do("wait 2.6", "click ChangeMode", "wait 2.1", "click StartGame");
        // Endless mode hides the target counter. Its first target spawns 6 units from the origin
        // (to two decimals) and is under 5 units away a second later.
        Assert.False(Shown("TouchPlane/CreateNumber/CreateNumberText"));
        RunUntil(() => Target);
        Assert.Equal(6, Target.transform.position.magnitude, 2);
        Do("wait 1");
        Assert.True(Target.transform.position.magnitude < 5);
    }

    [Fact]
    public void LosingOffersReviveThenGivingUpEnds()
    {
        StartRound();
        LoseRound();
        // VideoBT revives: the offer closes and the bar goes back to 874.8 wide. The second loss,
        // given up with NextBT, ends on EndPlane with TouchPlane gone.
        Do("click VideoBT");
        Assert.False(Find("OverHitPlane"));
        Assert.Equal(874.8f, Health, 1);
        LoseRound();
        Do("click NextBT");
        Assert.True(Find("EndPlane"));
        Assert.False(Find("TouchPlane"));
    }

    [Fact]
    public void EndScreenShowsStatsDoublesGoldOnceAndGoesBackOrAgain()
    {
        StartRound("--platform", "Android", "--package", "Normal");
        Swing(1, 0);
        int score = Score;
        WinRound();
        int gold = GameDataManager.GetInt("CurrentGold");
        Assert.Equal("本局得分：" + score, Label("EndPlane/CurrentScore/CurrentScoreText"));
        Assert.Equal("获得金币：" + gold, Label("EndPlane/GoldInfo/GoldInfoText"));
        // The doubling button and the gold info appear only after 2.5 seconds.
        Assert.False(Shown("EndPlane/VideoHitBT"));
        Do("wait 2.5");
        Assert.True(Shown("EndPlane/GoldInfo") && Shown("EndPlane/VideoHitBT"));
        // Two clicks double the round's gold once: starting from no saved gold, a round giving 40
        // leaves Gold at 80, not 160.
        Do("click VideoHitBT", "click VideoHitBT");
        Assert.Equal(2 * gold, GameDataManager.GetInt("Gold"));
        // AgainBT reloads level "01" with a new round. After a second win, MainBackBT swaps the
        // end screen for the menu.
        Do("click AgainBT");
        Assert.Equal("01", SceneManager.GetActiveScene().name);
        Assert.True(Find("TouchPlane"));
        WinRound();
        Do("click MainBackBT");
        Assert.True(Find("MainPlane"));
        Assert.False(Find("EndPlane"));
    }

    [Fact]
    public void RankUpShowsTheNewRankAndItsStars()
    {
        StartRound();
        // Sideways swings 0.3 seconds apart continue until the score passes GrandsNumber[0];
        // winning then raises the saved rank from 0 to 1.
        while (Score <= DataBase.GrandsNumber[0])
        {
            Swing(1, 0);
            Do("wait 0.3");
        }
        WinRound();
        Assert.Equal(1, GameDataManager.GetInt("Grand"));
        Assert.Equal(DataBase.Grands[1], Label("LevelUpPlane/UpGrandText"));
        // Of Star1 to Star5, only Star1 is shown for rank 1.
        Assert.Equal(new[] { true, false, false, false, false }, Enumerable.Range(1, 5).Select(i => Shown("LevelUpPlane/StarGroup/Star" + i)));
        Do("click Close");
        Assert.False(Find("LevelUpPlane"));
    }
}
