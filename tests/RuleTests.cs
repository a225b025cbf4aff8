/*
 * Tests, one rule at a time, the mechanisms the gameplay tests rely on: GUIManager's panel layers,
 * EventManager's register, send and unregister, and the events a cut or EndMove raises. They also
 * cover how saved settings and gold are read on launch, the rank cap, and how misses, health and
 * level ends interact. Most tests launch the game through Play. The cut tests instead reset the
 * engine, instantiate a target prefab alone, step it frame by frame and record the events it
 * sends. Each test unregisters every handler it added before it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QFramework;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>The rules that the jobs rest on, and faults once found in them.</summary>
public class RuleTests
{
    [Fact]
    public void CommonPanelReplacesTheLastWhileTopPanelsStay()
    {
        Start();
        Do("wait 0.1");
        GUIManager.LoadPanel("LevelUpPlane", UILayer.Top);
        GUIManager.LoadPanel("SettingPlane", UILayer.Common);
        Do("wait 0.1");
        // UIRoot's children are indexed by UILayer, so the enum's value selects the Common layer.
        // Loading SettingPlane there leaves it as the only child, while LevelUpPlane on the Top
        // layer stays until it is unloaded.
        Transform common = GameObject.Find("UIRoot").transform.GetChild((int)UILayer.Common);
        Assert.Equal(new[] { "SettingPlane" }, Enumerable.Range(0, common.childCount).Select(i => common.GetChild(i).name));
        Assert.True(Find("LevelUpPlane"));
        GUIManager.UnLoadPanel("LevelUpPlane");
        Do("wait 0.1");
        Assert.False(Find("LevelUpPlane"));
    }

    [Fact]
    public void EventsReachTheirHandlersUntilUnRegistered()
    {
        int first = 0, second = 0;
        float blood = 0;
        Action a = () => first++, b = () => second++;
        Action<float> drop = f => blood += f;
        EventManager.Register("Test", a);
        EventManager.Register("Test", b);
        EventManager.Register<float>("TestFloat", drop);
        // The first Send reaches both handlers (first 1, second 1). After a is removed, the second
        // Send reaches only b (second 2), and the float sent after drop's removal is lost, so
        // blood stays 2.5.
        EventManager.Send("Test");
        EventManager.Send<float>("TestFloat", 2.5f);
        EventManager.UnRegister("Test", a);
        EventManager.UnRegister<float>("TestFloat", drop);
        EventManager.Send("Test");
        EventManager.Send<float>("TestFloat", 2.5f);
        EventManager.UnRegister("Test", b);
        Assert.Equal((1, 2, 2.5f), (first, second, blood));
    }

    /// <summary>A new target whose first piece is cut, and the target events heard from the cut on.</summary>
    static List<string> CutFirstPiece(string prefab, out GameObject target, out Action stop)
    {
        // The engine is reset without launching the game, so no menu or round is running.
        EngineLoop.Reset();
        List<string> heard = new List<string>();
        string[] names = { "FaultHitAddNumber", "OmitHitAddNumber", "AllSliceHit", "ChangeMoveTarget" };
        // Each handler records its event's name in the order heard; DropBlood's handler also
        // records the amount.
        Action[] handlers = names.Select(n => (Action)(() => heard.Add(n))).ToArray();
        Action<float> drop = f => heard.Add("DropBlood " + f);
        for (int i = 0; i < names.Length; i++) EventManager.Register(names[i], handlers[i]);
        EventManager.Register("DropBlood", drop);
        // stop must be called before the test ends, so no later event reaches these lists.
        stop = () =>
        {
            for (int i = 0; i < names.Length; i++) EventManager.UnRegister(names[i], handlers[i]);
            EventManager.UnRegister("DropBlood", drop);
        };
        target = Object.Instantiate(Resources.Load<GameObject>(prefab));
        // Destroying a piece counts as cutting it. One step lets the destroy take effect and the
        // target react, so heard begins with that cut's events.
        Object.Destroy(target.transform.GetChild(0).gameObject);
        EngineLoop.Step();
        return heard;
    }

    [Fact]
    public void CutOrangeIsAWrongHitAndTheLastWatermelonEndsTheTarget()
    {
        List<string> heard = CutFirstPiece("Orange", out GameObject target, out Action stop);
        // Cutting the Orange prefab's first piece, its orange, is a wrong hit that drops 5 health.
        Assert.Equal(new[] { "FaultHitAddNumber", "DropBlood 5" }, heard);
        heard.Clear();
        Object.Destroy(target.transform.GetChild(0).gameObject);
        EngineLoop.Step();
        // A watermelon that is not the last raises nothing; the last one raises AllSliceHit and
        // then ChangeMoveTarget.
        Assert.Empty(heard);
        Object.Destroy(target.transform.GetChild(0).gameObject);
        EngineLoop.Step();
        stop();
        Assert.Equal(new[] { "AllSliceHit", "ChangeMoveTarget" }, heard);
    }

    [Fact]
    public void EndMoveCountsEachWholeWatermelonOnceAndDestroyingTheTargetIsNoCut()
    {
        List<string> heard = CutFirstPiece("Watermelons", out GameObject target, out Action stop);
        // The two EndMove calls and the destroy must together give exactly two omissions and
        // nothing else. So no whole watermelon is counted twice, removing the whole target is not
        // taken as cuts, and cutting the first piece raised nothing.
        target.GetComponent<MoveControll>().EndMove();
        target.GetComponent<MoveControll>().EndMove();
        Object.Destroy(target);
        EngineLoop.Step();
        stop();
        Assert.Equal(new[] { "OmitHitAddNumber", "OmitHitAddNumber" }, heard);
    }

    [Fact]
    public void SavedSettingsSurviveLaunchAndKeepMusicSilent()
    {
        // FristTime is saved, so launch writes no defaults. The missing BGMusic reads as false and
        // mutes the first AudioSource, while the saved MusicEffect leaves the second one playing.
        Restart(new[] { "FristTime=1", "MusicEffect=1" });
        Do("wait 0.1");
        Assert.False(GameDataManager.GetBool("BGMusic"));
        Assert.Equal((true, false), (Audio[0].mute, Audio[1].mute));
    }

    [Fact]
    public void ReviveOnProductionAndroidWhiteNeedsGold()
    {
        Restart(new[] { "Fresh=1" }, "--mode", "Production", "--platform", "Android", "--package", "White");
        Do("wait 2.6", "click StartGame");
        LoseRound();
        // With no gold saved, VideoBT on this build changes the title and leaves the revive offer
        // open instead of reviving.
        Do("click VideoBT");
        Assert.Equal("金币不足", Label("OverHitPlane/TitleText"));
        Assert.True(Find("OverHitPlane"));
    }

    [Fact]
    public void GoldLabelFollowsAPurchaseAfterTheMenuWasReopened()
    {
        Restart(new[] { "Fresh=1" }, "--mode", "Production", "--platform", "Android", "--package", "White");
        AndroidJavaObject.Paid = true;
        // Opening and cancelling settings reopens the menu; the purchase must still update that
        // menu's gold label.
        Do("wait 0.1", "click Setting", "click Cancel", "click GoldPayBT", "click HitRight");
        Assert.Equal("3000", Label("MainPlane/Gold/GoldNumber"));
    }

    [Fact]
    public void RankStopsAtTheTopOne()
    {
        Restart(new[] { "Grand=" + (DataBase.GrandsNumber.Length - 1) });
        Do("wait 2.6", "click StartGame");
        TouchController touch = GameObject.Find("TouchPlane").GetComponent<TouchController>();
        // Reflection writes 1000 into TouchController's private CurrentScore, and EndGame is then
        // called directly rather than by finishing the levels.
        typeof(TouchController).GetField("CurrentScore", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(touch, 1000);
        touch.EndGame();
        Do("wait 0.1");
        // The saved rank goes one past the last index, e.g. from 4 to 5 with five thresholds. The
        // label still shows the last rank name, and the end screen still opens.
        Assert.Equal(DataBase.GrandsNumber.Length, GameDataManager.GetInt("Grand"));
        Assert.Equal(DataBase.Grands.Last(), Label("LevelUpPlane/UpGrandText"));
        Assert.True(Find("EndPlane"));
    }

    [Fact]
    public void LevelWhoseLastSwingMissedEndsOnceTheDamageIsTaken()
    {
        StartRound();
        // Space ends the first level at its swing's end. The missed swing that follows still costs
        // its damage before the next level's mask shows, leaving the bar between 690 and 710 wide.
        Do("key space");
        Swing(0, 1);
        RunUntil(() => Shown("TouchPlane/Mesk"));
        Assert.Equal("第二关", Label("TouchPlane/Mesk/Text"));
        Assert.InRange(Health, 690, 710);
    }

    [Fact]
    public void TouchWhileControllMeskIsUpMissesTheStickSoTheLevelStillEnds()
    {
        StartRound();
        Do("key space");
        Swing(0, 1);
        // The sideways touch made after eight seconds, while ControllMesk is up, misses the stick
        // and must not stop the level from ending.
        Do("wait 8");
        Swing(1, 0);
        RunUntil(() => Shown("TouchPlane/Mesk"));
        Assert.Equal("第二关", Label("TouchPlane/Mesk/Text"));
    }

    [Fact]
    public void HealthBarFollowsOnceTheMaskIsAFifthOfTheDamageAhead()
    {
        StartRound();
        Swing(0, 1);
        Do("wait 0.3");
        // Right after a miss, only the damage mask moves: 0.3 seconds on, the bar is exactly 874.8
        // wide, and it shrinks within the next 0.5 seconds.
        Assert.Equal(874.8f, Health);
        Do("wait 0.5");
        Assert.True(Health < 874.8f);
    }

    [Fact]
    public void PressTakesQueuedDamageSoSixMissesEmptyTheHealth()
    {
        StartRound();
        // All six misses come 0.14 seconds apart, before the target passes x = 0, and their damage
        // is enough to end the round with the revive offer.
        for (int i = 0; i < 6; i++) Do("press", "drag 0 1", "release", "wait 0.14");
        Assert.True(Target.transform.position.x < 0);
        RunUntil(() => Find("OverHitPlane"));
        Assert.Equal("是否复活", Label("OverHitPlane/TitleText"));
    }

    [Theory]
    [InlineData("Huwei", "Black")]
    [InlineData("Android", "Normal")]
    public void EndlessStartsForFreeOnOtherProductionBuilds(string platform, string package)
    {
        // On these two production builds, the endless start needs no gold, so the round opens with
        // nothing saved but Fresh.
        Restart(new[] { "Fresh=1" }, "--mode", "Production", "--platform", platform, "--package", package);
        Do("wait 2.6", "click ChangeMode", "wait 2.1", "click StartGame");
        Assert.True(Find("TouchPlane"));
        Assert.False(Find("MainPlane"));
    }
}
