/*
 * Walks through the menu's screens: the statistics text, pausing the round while achievements
 * show, the interstitial on leaving tips, how back and escape lead home and quit, the room switch,
 * and the throw counts at which video ads play.
 */
using System;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void TheAchievementsScreenShowsStatisticsAndPausesTheRound()
    {
        // The statistics are set directly and must appear as "8 throws", "2 EXCELLENT", "40% catch
        // rate" and "31 points".
        Stats.Instance.throwsTotal = 8;
        Stats.Instance.caughtExcellent = 2;
        Stats.Instance.caughtRate = 40;
        Stats.Instance.totalPoints = 31;
        Do("click AchievementsButton");
        Assert.Equal("8 throws", Gc.throwsTotal.text);
        Assert.Equal("2 EXCELLENT", Gc.caughtExcellent.text);
        Assert.Equal("40% catch rate", Gc.catchRate.text);
        Assert.Equal("31 points", Gc.pointsTotal.text);
        Do("click BackButton");
        Assert.Equal(GameController.Screens.Menu, Gc.CurrentScreen);

        Do("click PlayButton");
        Wait(2);
        // Opening achievements mid-round must freeze the timer, and going back to Game must let it
        // run on.
        Do("click AchievementsButton");
        string paused = Gc.timer.text;
        Wait(3);
        Assert.Equal(paused, Gc.timer.text);
        Do("click BackButton");
        Assert.Equal(GameController.Screens.Game, Gc.CurrentScreen);
        Assert.True(Gc.gameGUI.activeSelf);
        Wait(2);
        Assert.NotEqual(paused, Gc.timer.text);
    }

    [Fact]
    public void LeavingTipsShowsAnInterstitial()
    {
        int shown = 0;
        Action<CBLocation> count = location => shown++;
        Do("click TipsButton");
        Assert.True(Gc.tipsGUI.activeSelf);
        // The counter is attached only around the back click, so only the interstitial on leaving
        // tips is counted.
        Chartboost.didDisplayInterstitial += count;
        Do("click BackButton");
        Chartboost.didDisplayInterstitial -= count;

        Assert.Equal(1, shown);
        Assert.False(Gc.tipsGUI.activeSelf);
        Assert.Equal(GameController.Screens.Menu, Gc.CurrentScreen);
    }

    [Fact]
    public void BackAndEscapeLeadHomeRestartARoundAndQuitFromTheMenu()
    {
        foreach (string screen in new[] { "AchievementsButton", "TipsButton", "WarsButton" })
        {
            Do("click " + screen);
            Assert.NotEqual(GameController.Screens.Menu, Gc.CurrentScreen);
            Do("key Escape");
            Assert.Equal(GameController.Screens.Menu, Gc.CurrentScreen);
            Assert.True(Gc.menuGUI.activeSelf);
        }

        Do("click PlayButton");
        GameController round = Gc;
        // Back during a round reloads the scene, so the kept controller compares equal to null.
        Do("click BackButton");
        Assert.True(round == null);
        Assert.Equal(GameController.Screens.Menu, Gc.CurrentScreen);

        Stats.Instance.caughtGreat = 6;
        // Escape on the menu sets Player.quit, and the stat set just before must survive the
        // reload.
        Do("key Escape");
        Assert.True(Player.quit);
        Player.LoadScene();
        Player.Frame();
        Assert.Equal(6, Stats.Instance.caughtGreat);
    }

    [Fact]
    public void ChangeRoomTakesTheRoomsInTurn()
    {
        string Room() => ((SortingOrder)UnityEngine.Object.FindObjectOfType(typeof(SortingOrder))).transform.root.gameObject.name;
        string first = Room();
        Do("click ChangeRoom");
        Assert.NotEqual(first, Room());
        Assert.Single(Array.FindAll(Gc.rooms, r => r.name == Room()));
        // A second switch returns to the first room, so two rooms alternate.
        Do("click ChangeRoom");
        Assert.Equal(first, Room());
    }

    [Fact]
    public void AVideoAdComesAfter20_30_40_50_60ThenEvery60Throws()
    {
        var shownAt = new System.Collections.Generic.List<int>();
        int throws = 0;
        Action video = () => shownAt.Add(throws);
        Reklama.OnVideoStarted += video;
        for (throws = 1; throws <= 320; throws++)
        {
            // Each step counts one throw and then asks whether a video is due. The gaps are 20,
            // 30, 40, 50 and then 60 from there on, giving videos at 20, 50, 90, 140, 200, 260 and
            // 320. Each gap counts from the previous video because the counter restarts at 0 after
            // one plays.
            Data.currentThrowCountForAd++;
            Gc.CheckShowAd();
        }
        Reklama.OnVideoStarted -= video;

        Assert.Equal(new[] { 20, 50, 90, 140, 200, 260, 320 }, shownAt);
    }
}
