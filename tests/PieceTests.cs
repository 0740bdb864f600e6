/*
 * Tests single game pieces on the freshly loaded menu scene: the ad rotation in Reklama, the
 * running catch-rate average in Stats, the tint on a button with several graphics, the small
 * animated UI and wall pieces, and the ground shadow under a target. Each test drives frames or
 * commands through the GameTest helpers and then reads state straight off the components. Handlers
 * added to the ad events are removed again before the asserts, so later tests don't count them.
 */
using System;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PieceTests : GameTest
{
    [Fact]
    public void ShowAdShowsEveryFourthCallAndAVideoEveryTwelfth()
    {
        int interstitials = 0, videos = 0, watched = 0, ended = 0;
        Action<CBLocation> interstitial = location => interstitials++;
        Action video = () => videos++, watch = () => watched++, end = () => ended++;
        Chartboost.didDisplayInterstitial += interstitial;
        Reklama.OnVideoStarted += video;
        Reklama.OnVideoWatched += watch;
        Reklama.OnVideoEnded += end;
        for (int i = 0; i < 24; i++)
        {
            Reklama.ShowAd();
        }
        Chartboost.didDisplayInterstitial -= interstitial;
        Reklama.OnVideoStarted -= video;
        Reklama.OnVideoWatched -= watch;
        Reklama.OnVideoEnded -= end;

        Assert.Equal(4, interstitials);
        Assert.Equal(1, videos);
        Assert.Equal(1, watched);
        Assert.Equal(1, ended);
        Assert.Same(CBLocation.Startup, Reklama.GetChartboostLocation("Startup"));
        Assert.Same(CBLocation.GameOver, Reklama.GetChartboostLocation("GameOver"));
        // Only the location names Startup and GameOver resolve; any other name throws a plain
        // Exception.
        Assert.Throws<Exception>(() => Reklama.GetChartboostLocation("Level"));
    }

    [Fact]
    public void CaughtRateIsTheAverageOfTheCatchPercents()
    {
        // The setter accumulates into totalPercent. Setting 80 and then 40 leaves 120, and once
        // caughtTotal is 1 the getter must give 60, the average of the two catches.
        Stats.Instance.CaughtRate = 80;
        Stats.Instance.caughtTotal = 1;
        Stats.Instance.CaughtRate = 40;

        Assert.Equal(60, Stats.Instance.CaughtRate);
        Assert.Equal(120, Stats.Instance.totalPercent);
    }

    [Fact]
    public void MultiImageButtonTintsEveryGraphicUnderItsTarget()
    {
        // Both child graphics of the TipsButton must take the tint, not only one target graphic.
        Button play = Gc.menuGUI.GetComponentsInChildren<Button>().First(b => b.gameObject.name == "TipsButton");
        Graphic[] graphics = play.GetComponentsInChildren<Graphic>();
        Assert.Equal(2, graphics.Length);

        play.interactable = false;
        Assert.All(graphics, g => Assert.Equal(play.colors.disabledColor, g.color));
        play.interactable = true;
        Assert.All(graphics, g => Assert.Equal(play.colors.normalColor, g.color));

        // With the transition set to None, the next interactable change must throw
        // NotSupportedException.
        play.transition = Selectable.Transition.None;
        Assert.Throws<NotSupportedException>(() => play.interactable = false);
    }

    [Fact]
    public void TheAnimatedPiecesDoWhatTheirCommentsSay()
    {
        Transform playButton = Gc.menuGUI.GetComponentInChildren<ButtonAnimation>().transform;
        // Half a second into its pulse, the play button must be between 1.05 and 1.1 in scale and
        // between 0.75 and 0.85 in alpha.
        Wait(0.5f);
        Assert.InRange(playButton.localScale.x, 1.05f, 1.1f);
        Assert.InRange(playButton.GetComponent<Image>().color.a, 0.75f, 0.85f);

        Renderer walls = ((SortingOrder)UnityEngine.Object.FindObjectOfType(typeof(SortingOrder))).GetComponent<Renderer>();
        Assert.All(walls.materials, m => Assert.InRange(m.renderQueue, 1000, 1001));

        // A points label spawned at y 500 must be at 502 after two frames and destroyed within 1.8
        // seconds.
        Transform label = UnityEngine.Object.Instantiate(Gc.pointsPrefab, new Vector3(500, 500, 0), Quaternion.identity);
        Player.Frame();
        Player.Frame();
        Assert.Equal(502f, label.position.y);
        Wait(1.8f);
        Assert.True(label == null);

        var message = new GameObject("Message").AddComponent<ScoreMessage>();
        float largest = 0;
        // A destroyed Unity object tests false, so the loop stops once the message removes itself.
        // The largest scale seen must lie between 1.5 and 1.52.
        for (int i = 0; i < 200 && message; i++)
        {
            Player.Frame();
            largest = Math.Max(largest, message.transform.localScale.x);
        }
        Assert.True(message == null);
        Assert.InRange(largest, 1.5f, 1.52f);
    }

    [Fact]
    public void TheShadowStaysOnTheGroundUnderItsTargetAndGoesWithIt()
    {
        Do("click PlayButton");
        Wait(1);
        Transform target = Target(0).transform.root;
        ShadowGrounded shadow = (ShadowGrounded)UnityEngine.Object.FindObjectOfType(typeof(ShadowGrounded));
        // The shadow takes the x and z of the target's root but stays at height -0.5. Doubling the
        // target's scale must double the shadow's within one frame.
        Assert.Equal(new Vector3(target.position.x, -0.5f, target.position.z), shadow.transform.position);
        float scale = shadow.transform.localScale.x;
        target.localScale *= 2;
        Player.Frame();
        Assert.Equal(2 * scale, shadow.transform.localScale.x, 4);

        Flick(0);
        // Five seconds after the flick, the shadow must be gone along with its target.
        Wait(5);
        Assert.True(shadow == null);
    }
}
