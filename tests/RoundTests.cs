/*
 * Drives whole rounds through the example's commands, then checks what the controller, the saved
 * data and the score server hold. It covers the countdown to game over and the restart, the
 * crossing expert target and the screen labels that follow the targets, the team popup, the wars
 * screen and the batched score upload. Interstitials counts the displays raised while an action
 * runs. A reference kept to an old GameController compares equal to null once the scene reloads,
 * and the tests use this to detect a restart.
 */
using System;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    private static int Interstitials(Action action)
    {
        int shown = 0;
        Action<CBLocation> count = location => shown++;
        Chartboost.didDisplayInterstitial += count;
        action();
        Chartboost.didDisplayInterstitial -= count;
        return shown;
    }

    [Fact]
    public void ARoundCountsDownToGameOverAndRestarts()
    {
        Do("click PlayButton");
        Flick(0);
        // Thirty seconds after the first flick, the timer must still read 58 to 60.
        Wait(30);
        Assert.InRange(int.Parse(Gc.timer.text), 58, 60);
        GameController round = Gc;
        // At most 3000 frames are driven, so a round that never ends fails the test instead of
        // hanging it.
        for (int i = 0; i < 3000 && round.CurrentScreen == GameController.Screens.Game; i++)
        {
            Player.Frame();
        }

        Assert.Equal(GameController.Screens.GameOver, round.CurrentScreen);
        Assert.True(round.scoreGUI.activeSelf);
        Assert.False(round.gameGUI.activeSelf);
        // On a first round from empty prefs, the best score shown equals the round's score.
        Assert.Equal(round.CurrentScore.ToString(), round.gameOverScore.text);
        Assert.Equal(round.CurrentScore.ToString(), round.gameOverBestscore.text);
        // The game-over button must be disabled at first and enabled again 1.1 seconds later.
        Assert.False(round.gameOverButton.enabled);
        Wait(1.1f);
        Assert.True(round.gameOverButton.enabled);
        Do("key Escape");
        Assert.Equal(GameController.Screens.Menu, round.CurrentScreen);
        Assert.True(round.menuGUI.activeSelf);
        Assert.False(round.scoreGUI.activeSelf);

        // Four seconds after returning to the menu, exactly one interstitial shows and the scene
        // reloads. The kept controller now compares equal to null, a new one stands on the menu,
        // and the best score has been saved.
        Assert.Equal(1, Interstitials(() => Wait(4)));
        Assert.True(round == null);
        Assert.Equal(GameController.Screens.Menu, Gc.CurrentScreen);
        Assert.Equal(Stats.Instance.bestScore, Data.bestScore);
        Assert.True(Data.bestScore > 0);
    }

    [Fact]
    public void TheExpertCrossesAndIsReplacedAndTheLabelsFollow()
    {
        Do("click PlayButton");
        Wait(19);
        // The labels move in GameController.Update, before the targets move in theirs.
        Vector3[] seen = Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => OnScreen(Target(i).transform));
        Player.Frame();
        Assert.Equal(seen[0] - new Vector3(0, 20, 0), Gc.basic.position);
        Assert.Equal(seen[1] - new Vector3(0, 20, 0), Gc.advanced[0].position);
        Assert.Equal(seen[2] - new Vector3(0, 20, 0), Gc.advanced[1].position);
        Assert.Equal(seen[3] - new Vector3(0, 10, 0), Gc.expert.position);

        TargetScript expert = Target(3);
        // side is the sign of the expert's starting x, and the expert must end up beyond 7.05 on
        // the other side. For example, starting at x 6 gives side 1, so its last x must be below
        // -7.05.
        float side = Math.Sign(expert.transform.position.x), x = 0;
        for (int i = 0; i < 3000 && expert; i++)
        {
            // x holds the position from the last frame before the expert is destroyed.
            x = expert.transform.position.x;
            Player.Frame();
        }
        Assert.True(expert == null);
        Assert.True(x * side < -7.05f);
        Assert.False(Gc.expert.gameObject.activeSelf);

        // Eighteen seconds later, a different expert fills slot 3 and its label shows again.
        Wait(18);
        Assert.NotSame(expert, Target(3));
        Assert.True(Target(3));
        Assert.True(Gc.expert.gameObject.activeSelf);
    }

    [Fact]
    public void TheTeamPopupComesAfterTheFirstCatchOnlyAndTheTeamIsSaved()
    {
        Do("click PlayButton");
        Flick(0);
        Wait(0.5f);
        // After the first catch, the team popup shows and the back button stays hidden until a
        // team is chosen.
        Assert.True(Gc.choosePopup.activeSelf);
        Assert.False(Gc.backButton.activeSelf);

        Do("click ChangeTeam 1");
        Assert.False(Gc.choosePopup.activeSelf);
        Assert.True(Gc.backButton.activeSelf);
        Assert.True(Gc.blueCheck.enabled);
        Assert.False(Gc.redCheck.enabled || Gc.yellowCheck.enabled);
        Assert.Equal(Color.blue, Gc.score.color);
        Assert.Equal(Color.blue, Gc.points.color);

        // The four-second wait lets the first throw finish and a new ball and target arrive, which
        // the second flick needs.
        Wait(4);
        Flick(0);
        Wait(0.5f);
        Assert.Equal(2, Stats.Instance.caughtTotal);
        Assert.False(Gc.choosePopup.activeSelf);
        // The "+" points label takes the team colour as well.
        Assert.Equal(Color.blue, Gc.canvasTransform.GetComponentsInChildren<UnityEngine.UI.Text>().Single(t => t.text.StartsWith("+")).color);

        // Reloading the scene must read the saved team back.
        Player.LoadScene();
        Player.Frame();
        Assert.Equal(1, Data.team);
    }

    [Fact]
    public void WarsShowsTheServerTotalsAndTheLeader()
    {
        // Server returns comma-separated totals; as the asserts read them, red comes first and
        // blue second.
        string before = Server();
        int[] totals = Array.ConvertAll(before.Split(','), int.Parse);
        var form = new WWWForm();
        // Adding the largest total plus five to blue makes blue lead strictly. With totals 10 and
        // 20, blue gets 25 and reaches 45.
        form.AddField("score", totals.Max() + 5);
        form.AddField("table", "team_blue");
        Assert.Null(new WWW("http://scores.example/wars/addScore.php", form).error);
        totals[1] += totals.Max() + 5;

        Do("click WarsButton");
        Assert.Equal("BLUE: " + totals[1] + " points", Gc.bluePoints.text);
        Assert.Equal("RED: " + totals[0] + " points", Gc.redPoints.text);
        Assert.Equal(Color.blue, Gc.worldImage.color);
        Assert.Equal(totals[1], Stats.Instance.teamBlue);

        // With the proxy moved off the score server, a second visit to the wars screen must keep
        // the totals fetched before.
        System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:9");
        Do("key Escape");
        Do("click WarsButton");
        Assert.Equal(totals[1], Stats.Instance.teamBlue);
        Assert.Equal("BLUE: " + totals[1] + " points", Gc.bluePoints.text);

        int videos = 0;
        Action video = () => videos++;
        Reklama.OnVideoStarted += video;
        // Choosing a team here must start one video and set the team to yellow.
        Do("click ChangeTeam 2");
        Reklama.OnVideoStarted -= video;
        Assert.Equal(1, videos);
        Assert.True(Gc.yellowCheck.enabled);
    }

    [Fact]
    public void TheFifteenthCatchUploadsTheBatchForTheTeamOnly()
    {
        int red = int.Parse(Server().Split(',')[0]);
        Do("click PlayButton");
        // Fourteen batched hits make the next catch the fifteenth, which only grows the batch.
        Data.batchedHits = 14;
        Data.batchedPoints = 400;
        Flick(0);
        Wait(0.5f);
        Assert.Equal(15, Data.batchedHits);
        Assert.True(Data.batchedPoints > 400);

        // With team 0 set, the next catch must upload the batch: both counters reset and the red
        // total on the server rises by exactly 315.
        Data.team = 0;
        Wait(4);
        Flick(0);
        Wait(0.5f);
        Assert.Equal(0, Data.batchedHits);
        Assert.Equal(0, Data.batchedPoints);
        Assert.Equal(red + 315, int.Parse(Server().Split(',')[0]));
    }
}
