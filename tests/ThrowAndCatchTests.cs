/*
 * Plays single throws as touch drags, then checks the catch, the scoring, the catch ring and
 * misses. A catch scores 1 plus the bonus that Bonus reads from the label shown, and a curved
 * throw scores 3 more.
 */
using System;
using UnityEngine;
using Xunit;

public class ThrowAndCatchTests : GameTest
{
    /// <summary>
    /// Maps the catch label to its bonus: "EXCELLENT!" gives 3, "GREAT!" 2, "NICE!" 1 and anything
    /// else 0.
    /// </summary>
    private static int Bonus(string text) => text == "EXCELLENT!" ? 3 : text == "GREAT!" ? 2 : text == "NICE!" ? 1 : 0;

    [Fact]
    public void AFlickOnTheTargetCatchesAndScores()
    {
        int videos = 0;
        Action video = () => videos++;
        Reklama.OnVideoStarted += video;
        Do("click PlayButton");
        // At 19, this throw is the twentieth, yet the video must come only after the round moves
        // on, not at the catch.
        Data.currentThrowCountForAd = 19;
        TargetScript target = Target(0);
        Flick(0);
        Wait(0.5f);

        Assert.True(target.Caught);
        Assert.Equal(1, Stats.Instance.caughtTotal);
        Assert.Equal(1, Stats.Instance.throwsTotal);
        Assert.True(Gc.catchTextGO[0].activeSelf);
        // For example, with "GREAT!" shown the score is 1 + 2 = 3. The same 3 must appear in the
        // score text, in the stats and in the "+3 points" label.
        int points = 1 + Bonus(Gc.catchText[0].text);
        Assert.Equal(points, Gc.CurrentScore);
        Assert.Equal(points.ToString(), Gc.score.text);
        Assert.Equal(points, Stats.Instance.totalPoints);
        Assert.EndsWith("%", Gc.catchPercent[0].text);
        // After a single catch, totalPercent equals the catch rate.
        Assert.Equal(Stats.Instance.CaughtRate, Stats.Instance.totalPercent);
        Assert.Contains(Gc.canvasTransform.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "+" + points + " points");
        Assert.Equal(0, videos);

        // Four seconds on, the caught target must be replaced, the video must play and the throw
        // counter must restart at 0.
        Wait(4);
        Reklama.OnVideoStarted -= video;
        Assert.True(target == null);
        Assert.NotSame(target, Target(0));
        Assert.Equal(1, videos);
        Assert.Equal(0, Data.currentThrowCountForAd);
    }

    [Fact]
    public void APressShowsTheShrinkingRingWithItsPercentOnTheTarget()
    {
        Do("click PlayButton");
        Wait(1);
        CircleAnimation ring = Gc.circleAnimation[0];
        Assert.False(ring.GetComponent<Renderer>().enabled);
        // Pressing without releasing shows the ring. Half a second in, its percent must be 40 to
        // 60 and its scale 0.5 to 0.7.
        Player.Touch(true, new Vector3(540, 300, 0));
        Wait(0.5f);

        Assert.True(ring.GetComponent<Renderer>().enabled);
        Assert.InRange(ring.GetPercent(), 40, 60);
        Assert.InRange(ring.transform.localScale.x, 0.5f, 0.7f);
        Assert.InRange(ring.circleCollider.bounds.extents.x, 0.2f, 0.4f);
        string percent = ring.GetPercent() + "%";
        // The percent label takes the ring's value on the next frame and sits at its pivot's
        // screen point.
        Player.Frame();
        Assert.Equal(percent, Gc.catchPercent[0].text);
        Assert.True(Gc.catchPercentGO[0].activeSelf);
        Assert.Equal(OnScreen(Gc.catchPercentPivot[0].transform), Gc.catchPercentGO[0].transform.position);
        Player.Touch(false, new Vector3(540, 300, 0));
    }

    [Fact]
    public void ACurvedFlickScoresTheCurveBonus()
    {
        Do("click PlayButton");
        // A bend of 300 pixels curves the drag, and a curved catch must score 4 plus the label
        // bonus and complete curveCatch.
        Flick(0, 0, 300);
        Wait(0.5f);

        Assert.Equal(1, Stats.Instance.caughtTotal);
        Assert.Equal(4 + Bonus(Gc.catchText[0].text), Gc.CurrentScore);
        Assert.True(Achievement(Achievements.curveCatch).CheckCompleted());
    }

    [Fact]
    public void AFlickBesideTheTargetMissesAndTheBallIsRemoved()
    {
        FlickThrowTouch.catchesInRow = 1;
        Do("click PlayButton");
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        // Lifting 350 pixels beside the target must miss: the throw counts, the streak of one
        // resets, and the ball is replaced within four seconds.
        Flick(0, 350);
        Wait(4);

        Assert.Equal(1, Stats.Instance.throwsTotal);
        Assert.Equal(0, Stats.Instance.caughtTotal);
        Assert.False(Target(0).Caught);
        Assert.True(ball == null);
        Assert.Equal(0, FlickThrowTouch.catchesInRow);
        Assert.True(GameObject.FindGameObjectWithTag("Ball"));
    }

    [Fact]
    public void ATapOrAShortOrDownwardDragThrowsNothing()
    {
        Do("click PlayButton");
        Wait(1);
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        // A tap, a short drag and a downward drag must each leave the ball kinematic at the
        // origin, with no throw counted.
        Do("drag 540 300 540 300");
        Do("drag 540 300 560 330");
        Do("drag 540 900 540 600 540 300");
        Wait(2);

        Assert.Equal(0, Stats.Instance.throwsTotal);
        Assert.True(ball.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(Vector3.zero, ball.transform.position);

        // A proper flick must count its throw at once, before any wait.
        Flick(0);
        Assert.Equal(1, Stats.Instance.throwsTotal);
    }
}
