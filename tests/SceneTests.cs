/*
 * Tests the loaded scene as a whole: the menu text that show prints, the four targets and how each
 * one moves, the log lines of an interstitial, and the pop-in scaling of the team popup and the
 * score panel.
 */
using System;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void TheSceneLoadsAndTheMenuShows()
    {
        string screen = Output(() => Do("show"));

        Assert.Equal(GameController.Screens.Menu, Gc.CurrentScreen);
        Assert.Contains("PlayButtonLabel: PLAY", screen);
        // The room shown must be either Room1 or Room2.
        Assert.Matches("room: Room[12]", screen);
        Assert.Contains("sounds: menu", screen);
        Assert.DoesNotContain("BASIC", screen);
        Assert.True(Advertisement.IsReady());
    }

    [Fact]
    public void AllFourTargetsAppearAndMove()
    {
        Do("click PlayButton");
        // Nineteen seconds into the round, all four target slots must be filled.
        Wait(19);
        TargetScript[] targets = { Target(0), Target(1), Target(2), Target(3) };
        Assert.DoesNotContain(null, targets);
        Vector3[] before = Array.ConvertAll(targets, t => t.transform.position);
        Wait(1);

        // Target 0 stays put in an idle animation. Targets 1 and 2 stand at x -1.2 and 1.2 and
        // move in z. Target 3 stands at z 6.1 and moves in x.
        Assert.Equal(before[0], targets[0].transform.position);
        Assert.StartsWith("idle", targets[0].GetComponent<Animator>().state);
        Assert.Equal(-1.2f, before[1].x, 3);
        Assert.Equal(1.2f, before[2].x, 3);
        Assert.NotEqual(before[1].z, targets[1].transform.position.z);
        Assert.NotEqual(before[2].z, targets[2].transform.position.z);
        Assert.Equal(6.1f, before[3].z, 3);
        Assert.NotEqual(before[3].x, targets[3].transform.position.x);
    }

    [Fact]
    public void AnInterstitialPassesThroughTheHookedHandlers()
    {
        // Logging is on only around the ad call, so the handlers' messages reach the captured
        // output.
        Debug.logger.logEnabled = true;
        string output = Output(() => Reklama.ShowInterstitialAd());
        Debug.logger.logEnabled = false;

        Assert.Contains("shouldDisplayInterstitial: Startup", output);
        Assert.Contains("[Chartboost] an interstitial shows at Startup", output);
        Assert.Contains("didCloseInterstitial: Startup", output);
        Assert.True(Chartboost.hasInterstitial(CBLocation.Startup));
    }

    [Fact]
    public void ThePopupAndTheScorePanelPopInEachTimeTheyOpen()
    {
        foreach (GameObject panel in new[] { Gc.choosePopup, Gc.scoreGUI })
        {
            for (int i = 0; i < 2; i++)
            {
                panel.SetActive(true);
                // Each activation must restart the scale at 0, reach a value between 0 and 1 after
                // two frames, and reach full size after a second.
                Assert.Equal(0f, panel.transform.localScale.x);
                Player.Frame();
                Player.Frame();
                Assert.InRange(panel.transform.localScale.x, 0.01f, 0.99f);
                Wait(1);
                Assert.Equal(1f, panel.transform.localScale.x);
                panel.SetActive(false);
            }
            panel.SetActive(true);
            Wait(1);
            // Calling Scale on a panel already at full size starts the pop-in again.
            panel.GetComponent<ScaleObject>().Scale();
            Player.Frame();
            Assert.InRange(panel.transform.localScale.x, 0.01f, 0.99f);
        }
    }
}
