/*
 * Runs a timed catching game in Unity. It switches between menu, achievements, tips, team-war and
 * game-over panels, spawns up to four targets and a ball, scores each catch and counts down a
 * 90-second round. Each frame Update copies the shared Stats counters into labels, keeps the
 * difficulty markers and percent labels pinned to their targets on screen, and checks the Escape
 * key. Targets and balls come from coroutines that wait first and then create objects only while
 * the game screen, or achievements opened from it, is showing. CatchTarget grades a catch, feeds
 * Stats, achievements and the batched team score, and every 15 batched hits posts that score;
 * GetScores reads the three team totals back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : Singleton<GameController>
{
    /// <summary>
    /// currentScreen decides whether spawns happen and what BackButton does; lastScreen records the
    /// screen that was left, so achievements can return to a running game.
    /// </summary>
    public enum Screens { Menu, Achievements, Tips, Game, Wars, GameOver};

    //===============================

    public Transform canvasTransform;

    //references
    public GameObject menuGUI;
    public GameObject gameGUI;
    public GameObject achievementsGUI;
    public GameObject tipsGUI;
    public GameObject warsGUI;
    public GameObject scoreGUI;
    public GameObject choosePopup;
    
    public Button gameOverButton;

    public Image redCheck;
    public Image blueCheck;
    public Image yellowCheck;

    public Text timer;
    public Text score;
    public Text gameOverBestscore;
    public Text gameOverScore;
    public Text rate;
    public Text caught;
    public Text throws;
    public Text points;
    public Transform pointsPrefab;

    [Space]
    public Image worldImage;
    public Text redPoints;
    public Text bluePoints;
    public Text yellowPoints;

    [Space]
    public Transform basic;
    public Transform[] advanced;
    public Transform expert;

    [Space]
    public Text bestScore;
    public Text throwsTotal;
    public Text caughtTotal;
    public Text caughtNice;
    public Text caughtGreat;
    public Text caughtExcellent;
    public Text catchRate;
    public Text pointsTotal;

    [Space]
    public GameObject backButton;
    public GameObject achievButton;

    [Space]
    public GameObject[] TargetPrefabs;//prefab za metu
    public GameObject ballPrefab;
    private Vector3 defaultPosition;//pocetna pozicija lopte

    /// <summary>
    /// These arrays are parallel and indexed by target slot 0 to 3; the pivot and circleAnimation
    /// entries are filled in by CreateTargetCourutine when a target spawns.
    /// </summary>
    public GameObject[] catchTextGO;
    public Text[] catchText;
    public GameObject[] catchPercentGO;
    public Text[] catchPercent;
    public GameObject[] catchTextPivot;
    public GameObject[] catchPercentPivot;
    public CircleAnimation[] circleAnimation;

    [Space]
    public GameObject noMusic;

    public GameObject[] rooms;
	
	//===============================

    private GameObject currentBall;//trenutna tarca
    /// <summary>
    /// One slot per target index, so a respawn at the same index replaces the reference kept for
    /// that slot.
    /// </summary>
    private TargetScript[] currentTarget = new TargetScript[4]; //trenutna meta

    private int currentRoomIndex;
    private GameObject currentRoom;

    private Screens currentScreen;
    public Screens CurrentScreen { get { return currentScreen; } }

    private string gameCatchRateString;
    private string gameCaughtString;
    private string gameThrowsString;
    private string gamePointsString;

    private string statsBestScoreString;
    private string statsThrowsTotalString;
    private string statsCaughtTotalString;
    private string statsCaughtNiceString;
    private string statsCaughtGreatString;
    private string statsCaughtExcellentString;
    private string statsCaughtRateString;
    private string statsPointsString;

    /// <summary>
    /// Starting at -1 makes the first UpdateGameGUI rewrite each label, unless the matching stat is
    /// also -1.
    /// </summary>
    private int lastRate = -1;
    private int lastCaught = -1;
    private int lastThrows = -1;
    private int lastPoints = -1;

    private int currentScore;
    public int CurrentScore { get { return currentScore; } }

    /// <summary>
    /// Endpoints for reading the three team totals and for posting one batch of points.
    /// </summary>
    private string scores_url = "http://scores.example/wars/getScores.php";
    private string insert_url = "http://scores.example/wars/addScore.php";
    
    /// <summary>
    /// Round length in seconds, reset to 90 by PlayButton before each countdown starts.
    /// </summary>
    private int gameTimer = 90;

    private Screens lastScreen = Screens.Menu;

    /// <summary>
    /// The design-time text of each label is kept as a suffix, so later updates write the number
    /// followed by that text, for example 5 followed by the caught label.
    /// </summary>
    private void Awake()
    {
        gameCatchRateString = rate.text;
        gameCaughtString = caught.text;
        gameThrowsString = throws.text;
        gamePointsString = points.text;

        statsBestScoreString = bestScore.text;
        statsThrowsTotalString = throwsTotal.text;
        statsCaughtTotalString = caughtTotal.text;
        statsCaughtNiceString = caughtNice.text;
        statsCaughtGreatString = caughtGreat.text;
        statsCaughtExcellentString = caughtExcellent.text;
        statsCaughtRateString = catchRate.text;
        statsPointsString = pointsTotal.text;

        // The rate suffix is appended without a space, unlike the caught, throws and points
        // labels.
        rate.text = lastRate.ToString() + gameCatchRateString;
        caught.text = lastCaught.ToString() + " " + gameCaughtString;

        Reklama.Init();
    }

    void Start()
    {
        menuGUI.SetActive(true);
        currentScreen = Screens.Menu;
        lastScreen = Screens.Menu;

        // The int overload of Random.Range excludes the upper bound, so the index is always a
        // valid room.
        currentRoomIndex = UnityEngine.Random.Range(0, rooms.Length);
        currentRoom = Instantiate<GameObject>(rooms[currentRoomIndex]);
    }

    void Update()
    {
        UpdateCatchPercent();
        UpdateGameGUI();
        CheckBackButton();
    }

    bool isPercentFollow = false;
    /// <summary>
    /// Percent labels are positioned even while inactive, so they are already in place when
    /// ShowCirclesCourutine turns them on.
    /// </summary>
    private void UpdateCatchPercent()
    {
        for (int i = 0; i < catchPercentPivot.Length; i++)
        {
            if (catchPercentPivot[i])
            {
                // Pivots are world objects, so their positions are projected into screen space for
                // the canvas labels.
                catchPercentGO[i].transform.position = Camera.main.WorldToScreenPoint(catchPercentPivot[i].transform.position);
            }
        }

        for (int i = 0; i < catchPercent.Length; i++)
        {
            if (catchPercent[i] != null && circleAnimation[i] != null)
            {
                catchPercent[i].text = circleAnimation[i].GetPercent() + "%";
            }
        }
    }

    /// <summary>
    /// Each label is rewritten only when its stat changes, which avoids building a new string every
    /// frame.
    /// </summary>
    private void UpdateGameGUI()
    {
        if (lastRate != Stats.Instance.CaughtRate)
        {
            lastRate = Stats.Instance.CaughtRate;
            rate.text = lastRate.ToString() + gameCatchRateString;
        }

        if (lastCaught != Stats.Instance.caughtTotal)
        {
            lastCaught = Stats.Instance.caughtTotal;
            caught.text = lastCaught.ToString() + " " + gameCaughtString;
        }

        if (lastThrows != Stats.Instance.throwsTotal)
        {
            lastThrows = Stats.Instance.throwsTotal;
            throws.text = lastThrows.ToString() + " " + gameThrowsString;
        }

        if (lastPoints != Stats.Instance.totalPoints)
        {
            lastPoints = Stats.Instance.totalPoints;
            points.text = lastPoints.ToString() + " " + gamePointsString;
        }

        for (int i = 0; i < currentTarget.Length; i++)
        {
            if (currentTarget[i] != null)
            {
                Vector3 pos = Camera.main.WorldToScreenPoint(currentTarget[i].transform.position);
                // Markers sit 20 pixels below the target's projected centre; the expert marker is
                // raised back by 10, ending 10 pixels below.
                pos.y -= 20f;

                if (i == 0)
                {
                    basic.position = pos;
                }
                else if (i == 1)
                {
                    advanced[0].position = pos;
                }
                else if (i == 2)
                {
                    advanced[1].position = pos;
                }
                else if (i == 3)
                {
                    pos.y += 10f;
                    expert.position = pos;
                }
            }
        }
    }

    //=========================================================
    //create target

    //0 = basic
    //1 = advanced 1
    //2 = advanced 2
    //3 = expert
    public void CreateTarget(int index, bool instant = false, bool delay = false)
    {
        StartCoroutine(CreateTargetCourutine(index, instant, delay));
    }

    /// <summary>
    /// Hides the old percent and grade labels for the slot, waits, then spawns a random prefab from
    /// TargetPrefabs and wires its pivots and circle animation into the slot's arrays.
    /// </summary>
    private IEnumerator CreateTargetCourutine(int index, bool instant, bool delay)
    {
        catchPercentGO[index].SetActive(false);
        catchTextGO[index].SetActive(false);

        if (!instant)
        {
            yield return new WaitForSeconds(1f); //cekaj 1 sekundu (zbog rotacije, do prvog tapa)
        }


        if (delay)
        {
            if (index == 3)
            {
                // Random.Range with ints excludes the maximum, so the expert target waits 9 to 17
                // whole seconds and the others 4 to 9.
                yield return new WaitForSeconds(UnityEngine.Random.Range(9, 18));
            }
            else
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(4, 10));
            }
        }

        // A spawn still completes if the player opened achievements from the game during the wait;
        // after leaving to the menu or game over it is dropped.
        if (currentScreen == Screens.Game || (lastScreen == Screens.Game && currentScreen == Screens.Achievements))
        {
            GameObject target = Instantiate(TargetPrefabs[UnityEngine.Random.Range(0, TargetPrefabs.Length)], Vector3.zero, Quaternion.identity); //kreiranje mete
            // SetIndex tells the new target its slot, and that index is what comes back as the
            // index argument of CatchTarget.
            currentTarget[index] = target.GetComponentInChildren<TargetScript>();
            currentTarget[index].SetIndex(index);

            catchTextPivot[index] = currentTarget[index].catchTextPivot;
            catchPercentPivot[index] = currentTarget[index].catchPercentPivot;

            circleAnimation[index] = target.GetComponentInChildren<CircleAnimation>();
            // Shows the difficulty marker for the slot again, since CatchTarget hid it.
            CheckHideDiffText(index, true);
        }
    }
    //=========================================================
    //=========================================================
    //create ball

    public void CreateNewBall(bool instant = false)
    {
        StartCoroutine(CreateBallCourutine(instant));
    }
    //=========================================================

    public void StopPercentFollow()
    {
        isPercentFollow = false;
    }

    /// <summary>
    /// Starts one watcher per target slot; each shows its circle as soon as that slot is ready.
    /// </summary>
    public void ShowCircles()
    {
        StartCoroutine(ShowCirclesCourutine(0));
        StartCoroutine(ShowCirclesCourutine(1));
        StartCoroutine(ShowCirclesCourutine(2));
        StartCoroutine(ShowCirclesCourutine(3));
    }

    private IEnumerator ShowCirclesCourutine(int index)
    {
        // Waits frame by frame until the slot has a circle animation and a target that is not yet
        // caught.
        while (circleAnimation[index] == null || (currentTarget[index] == null || (currentTarget[index] != null && currentTarget[index].Caught)))
        {
            yield return 0;
        }

        circleAnimation[index].SetActive(true);
        circleAnimation[index].SetVisible(true);

        isPercentFollow = true;

        // The one-frame pause lets Update place the percent label at its pivot and fill in its
        // text before it is switched on.
        yield return 0;

        catchPercentGO[index].SetActive(true);
    }

    /// <summary>
    /// Hides every circle and percent label before spawning the ball, so the previous throw's
    /// indicators are cleared.
    /// </summary>
    private IEnumerator CreateBallCourutine(bool instant)
    {
        if (!instant)
        {
            yield return new WaitForSeconds(1.2f);//cekaj 1.2 sekunde
        }

        SetCircleAnimationVisible(false);
        SetCatchPercentGOActive(false);

        if (currentScreen == Screens.Game || (lastScreen == Screens.Game && currentScreen == Screens.Achievements))
        {
            // defaultPosition is not set anywhere in this class, so the ball spawns at its default
            // value.
            currentBall = Instantiate(ballPrefab, defaultPosition, Quaternion.identity); //kreiranje lopte
            Debug.Log("ball created");
        }
    }

    public void SetCatchPercentGOActive(bool state)
    {
        for (int i = 0; i < catchPercentGO.Length; i++)
        {
            if (catchPercentGO[i] != null)
            {
                catchPercentGO[i].SetActive(state);
            }
        }
    }

    public void SetCircleAnimationVisible(bool state)
    {
        for (int i = 0; i < circleAnimation.Length; i++)
        {
            if (circleAnimation[i] != null)
            {
                circleAnimation[i].SetVisible(state);
            }
        }
    }

    public void SetCircleAnimationActive(bool state)
    {
        for (int i = 0; i < circleAnimation.Length; i++)
        {
            if (circleAnimation[i] != null)
            {
                circleAnimation[i].SetActive(state);
            }
        }
    }

    //pogodena meta
    public void CatchTarget(Vector3 pointText, Vector3 hitPoint, bool curved, CircleCollider2D circleCollider, int index)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(pointText);
        Vector3 pos2 = Camera.main.WorldToScreenPoint(hitPoint);

        // The grade text goes to a fixed column per slot: with a 1080-pixel width slot 0 lands at
        // x 540, slot 1 at 270 and slot 2 at 810; slot 3 keeps its projected x.
        if (index == 0)
        {
            pos.x = Screen.width / 2f;
        }
        else if (index == 1)
        {
            pos.x = Screen.width / 4f;
        }
        else if (index == 2)
        {
            pos.x = (Screen.width / 4f) * 3;
        }

        catchTextGO[index].transform.position = pos;

        // Every call counts toward first-catch progress, whether or not the ring test below
        // passes.
        Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.firstCatch);

        // Base points are 1; a curved throw adds 3.
        int p = 1;

        if (curved)
        {
            p += 3;
            Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.curveCatch);
            Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.curve100);
        }

        //dohvati procenat pogotka
        int percent = circleAnimation[index].GetPercent();
        // The label is frozen at the percent read at the moment of the catch.
        catchPercent[index].text = percent + "%";

        // The latest catch percent is stored as the current rate that UpdateGameGUI and
        // UpdateStats display.
        Stats.Instance.CaughtRate = percent;

        //dodela parenta kod collider-a
        circleCollider.transform.parent = circleAnimation[index].transform.parent;
        // Matching the z of the circle animation keeps depth from spoiling the bounds overlap test
        // below.
        Vector3 localPos = circleCollider.transform.localPosition;
        localPos.z = circleAnimation[index].transform.localPosition.z;
        circleCollider.transform.localPosition = localPos;

        // Only a hit whose collider overlaps the animated ring earns a grade and shows the grade
        // text; otherwise p stays at 1, or 4 if curved.
        if (circleCollider.bounds.Intersects(circleAnimation[index].circleCollider.bounds))
        {
            catchTextGO[index].SetActive(true);

            // Grade bands: 75 and above adds 3, 50 to 74 adds 2, below 50 adds 1.
            if (percent >= 75) //ako je procenat >= 75
            {
                Stats.Instance.caughtExcellent++;
                p += 3;

                Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.excellent100);
                Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.excellentCatch);

                if (curved)
                {
                    Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.curveExcellent);
                }

                catchText[index].text = "EXCELLENT!";
            }
            else if (percent >= 50)  //50-75
            {
                Stats.Instance.caughtGreat++;
                catchText[index].text = "GREAT!";

                p += 2;

                Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.great100);
                Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.greatCatch);

                if (curved)
                {
                    Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.curveGreat);
                }
            }
            else //0-49
            {
                Stats.Instance.caughtNice++;
                catchText[index].text = "NICE!";

                p++;

                Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.niceCatch);
                Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.nice100);

                if (curved)
                {
                    Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.curveNice);
                }
            }
        }

        // Slot multipliers: advanced slots double, expert triples. Worked example: a curved
        // excellent catch on the expert target gives (1 + 3 + 3) × 3 = 21, the largest possible
        // award.
        if (index == 1 || index == 2)
        {
            p *= 2;
        }
        else if (index == 3)
        {
            p *= 3;
        }

        // The same p goes to the round score, the lifetime total and the team batch.
        UpdateScore(p);

        Stats.Instance.totalPoints += p;

        Singleton<GameSettings>.Instance.data.batchedHits++;
        Singleton<GameSettings>.Instance.data.batchedPoints += p;

        // Batches are sent every 15 hits; 15 hits at the maximum 21 points is 315, the cap
        // SendScoreUpdate applies.
        if (Singleton<GameSettings>.Instance.data.batchedHits >= 15)
        {
            SendScore();
        }

        //kreiranje text-a
        Transform point = Instantiate(pointsPrefab, pointText, Quaternion.identity);
        // The popup is moved under the canvas and then placed in screen coordinates half a unit
        // above the catch point.
        point.parent = canvasTransform;
        Vector3 pos3 = Camera.main.WorldToScreenPoint(pointText + Vector3.up * 0.5f);
        // Clamped to 15 to 85 percent of height and 5 to 95 percent of width; with a height of
        // 1920 that is 288 to 1632 pixels.
        pos3.y = Mathf.Clamp(pos3.y, Screen.height * 0.15f, Screen.height * 0.85f);
        pos3.x = Mathf.Clamp(pos3.x, Screen.width * 0.05f, Screen.width * 0.95f);
        point.position = pos3;
        point.localScale = Vector3.one;
        Text t = point.GetComponentInChildren<Text>();
        t.text = "+" + p + " points";

        // The popup text takes the team colour; with no team chosen (-1) it keeps the prefab's
        // colour.
        if (Singleton<GameSettings>.Instance.data.team == 0)
        {
            t.color = Color.red;
        }
        else if (Singleton<GameSettings>.Instance.data.team == 1)
        {
            t.color = Color.blue;
        }
        else if (Singleton<GameSettings>.Instance.data.team == 2)
        {
            t.color = Color.yellow;
        }

        // Hides the caught target's difficulty marker until CreateTargetCourutine spawns its
        // replacement.
        if (index == 0)
        {
            basic.gameObject.SetActive(false);
        }
        else if (index == 1)
        {
            advanced[0].gameObject.SetActive(false);
        }
        else if (index == 2)
        {
            advanced[1].gameObject.SetActive(false);
        }
        else if (index == 3)
        {
            expert.gameObject.SetActive(false);
        }

        // On the first catch ever this opens the team chooser.
        CheckShowChoosePopup();
    }

    /// <summary>
    /// Shows or hides the difficulty marker for one slot; indices outside 0 to 3 do nothing.
    /// </summary>
    public void CheckHideDiffText(int index, bool state)
    {
        if (index == 0)
        {
            basic.gameObject.SetActive(state);
        }
        else if (index == 1)
        {
            advanced[0].gameObject.SetActive(state);
        }
        else if (index == 2)
        {
            advanced[1].gameObject.SetActive(state);
        }
        else if (index == 3)
        {
            expert.gameObject.SetActive(state);
        }
    }

    /*
 * Restartuje level
 */
    public void Restart()
    {
        // Saving comes first because reloading scene 0 rebuilds the scene.
        Singleton<GameSettings>.Instance.SaveAll();

        SceneManager.LoadScene(0); //restart
    }

    /*
    * menja sobu
    */
    public void ChangeRoom()
    {
        // Cycles through the rooms and wraps: with 3 rooms, index 2 goes back to 0.
        currentRoomIndex++;

        if (currentRoomIndex >= rooms.Length)
        {
            currentRoomIndex = 0;
        }

        // The old room is destroyed before the next is created, so only one room instance exists.
        Destroy(currentRoom);

        currentRoom = Instantiate<GameObject>(rooms[currentRoomIndex]);
    }

    public void PlayButton()
    {
        // currentScreen must be Game before the spawns below, because their coroutines check it
        // when they finish waiting.
        lastScreen = Screens.Menu;
        currentScreen = Screens.Game;
        Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu_button);

        gameGUI.SetActive(true);
        menuGUI.SetActive(false);
        backButton.SetActive(true);
        achievButton.SetActive(true);
        // The game-over button stays disabled until GameOverDelay enables it after a round ends.
        gameOverButton.enabled = false;

        Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.game);

        // Slot 0 spawns at once; the other three wait 1 second plus their random delay.
        CreateTarget(0, true, false); //pozovi metodu za kreiranje mete
        CreateTarget(1, false, true);
        CreateTarget(2, false, true);
        CreateTarget(3, false, true);
        CreateNewBall(true); //pozovi metodu za kreiranje nove lopte

        SetPointsColor();

        gameTimer = 90;

        // Stopping by name only affects coroutines started by name, so both calls use the string
        // form to replace any previous countdown.
        StopCoroutine("GameCountdown");
        StartCoroutine("GameCountdown");
    }

    /// <summary>
    /// The outer loop keeps the coroutine alive while another screen is shown, and the inner loop
    /// resumes counting when the game screen returns.
    /// </summary>
    private IEnumerator GameCountdown()
    {
        while (true)
        {
            while (currentScreen == Screens.Game)
            {
                // The timer is decremented before display, so the first second shows 89; the check
                // at 0 happens one second after 0 is shown, about 90 seconds in.
                if (gameTimer <= 0)
                {
                    Singleton<GameSettings>.Instance.SaveAll();

                    currentScreen = Screens.GameOver;
                    gameOverScore.text = currentScore.ToString();
                    gameOverBestscore.text = Singleton<GameSettings>.Instance.data.bestScore.ToString();
                    // After 1 second the button is enabled; after 5 seconds GameOverButton runs
                    // anyway and restarts.
                    Invoke("GameOverDelay", 1f);
                    Invoke("GameOverButton", 5f);
                    scoreGUI.SetActive(true);
                    gameGUI.SetActive(false);
                    backButton.SetActive(false);
                    achievButton.SetActive(false);
                    yield break;
                }

                gameTimer--;
                timer.text = gameTimer.ToString();

                yield return new WaitForSeconds(1f);
            }

            // Waits a frame while another screen is shown, for example achievements, which pauses
            // the countdown.
            yield return null;
        }
    }

    /// <summary>
    /// Enables the button only if game over is still showing when the delay ends.
    /// </summary>
    private void GameOverDelay()
    {
        if (currentScreen == Screens.GameOver)
        {
            gameOverButton.enabled = true;
        }
    }

    /// <summary>
    /// Wired to the button and also invoked 5 seconds after game over; it calls
    /// Reklama.ShowInterstitialAd and then restarts.
    /// </summary>
    public void GameOverButton()
    {
        Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu);

        Reklama.ShowInterstitialAd("Startup");
        Restart();
    }

    /// <summary>
    /// A team index outside 0 to 2 leaves the score and points colours unchanged.
    /// </summary>
    private void SetPointsColor()
    {
        if (Singleton<GameSettings>.Instance.data.team == 0)
        {
            score.color = points.color = Color.red;
        }
        else if (Singleton<GameSettings>.Instance.data.team == 1)
        {
            score.color = points.color = Color.blue;
        }
        else if (Singleton<GameSettings>.Instance.data.team == 2)
        {
            score.color = points.color = Color.yellow;
        }
    }

    /// <summary>
    /// Hides the game panel without stopping the round; the countdown pauses and pending spawns
    /// still complete.
    /// </summary>
    public void AchievementsButton()
    {
        lastScreen = currentScreen;
        Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu_button);
        currentScreen = Screens.Achievements;
        achievementsGUI.SetActive(true);
        gameGUI.SetActive(false);
        backButton.SetActive(false);
        achievButton.SetActive(false);

        UpdateStats();
    }

    public void TipsButton()
    {
        lastScreen = currentScreen;
        Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu_button);
        currentScreen = Screens.Tips;
        tipsGUI.SetActive(true);
    }

    public void WarsButton()
    {
        lastScreen = currentScreen;
        Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu_button);
        // UpdateWars runs before currentScreen becomes Wars, so the ChangeTeam call inside it does
        // not take the Wars branch that calls Reklama.ShowVideolAd.
        UpdateWars();
        currentScreen = Screens.Wars;
        warsGUI.SetActive(true);
    }

    private void CheckBackButton()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }
    }

    /// <summary>
    /// Pressing Escape calls this too; the action depends on the screen being left.
    /// </summary>
    public void BackButton()
    {
        Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.back_button);

        backButton.SetActive(false);

        // The screen being left is kept so lastScreen can be set to it at the end.
        var last = currentScreen;

        // Leaving a running game saves and reloads the scene rather than going to the menu.
        if (currentScreen == Screens.Game)
        {
            Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu);
            Restart();
        }
        else if (currentScreen == Screens.Achievements)
        {
            achievementsGUI.SetActive(false);

            // Achievements return to the game only if they were opened from it.
            if (lastScreen != Screens.Game)
            {
                currentScreen = Screens.Menu;
                menuGUI.SetActive(true);
                backButton.SetActive(false);
                achievButton.SetActive(false);
            }
            else
            {
                gameGUI.SetActive(true);
                backButton.SetActive(true);
                achievButton.SetActive(true);
                currentScreen = Screens.Game;
            }
        }
        else if (currentScreen == Screens.Tips)
        {
            currentScreen = Screens.Menu;
            menuGUI.SetActive(true);
            tipsGUI.SetActive(false);
            Reklama.ShowInterstitialAd("Startup");
        }
        else if (currentScreen == Screens.Wars || currentScreen == Screens.GameOver)
        {
            currentScreen = Screens.Menu;
            menuGUI.SetActive(true);
            scoreGUI.SetActive(false);
            warsGUI.SetActive(false);
        }
        else if (currentScreen == Screens.Menu)
        {
            // Back on the menu quits the application.
            Application.Quit();
        }

        // Records the screen just left, after the Achievements branch has read the previous value.
        lastScreen = last;
    }

    public void ToggleMusic()
    {
        Singleton<GameSettings>.Instance.data.options.music = !Singleton<GameSettings>.Instance.data.options.music;

        if (Singleton<GameSettings>.Instance.data.options.music)
        {
            // When turning music on, the sound manager is enabled before the sounds play; when
            // turning it off, the click plays before Disable.
            SetMusicButton(false);
            Singleton<SoundManager>.Instance.Enable();
            Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu);
            Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu_button);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu_button);
            SetMusicButton(true);
            Singleton<SoundManager>.Instance.Disable();
        }
    }

    public void SetMusicButton(bool state)
    {
        noMusic.SetActive(state);
    }

    /// <summary>
    /// The rate and points suffixes are appended without a space, the others with one.
    /// </summary>
    private void UpdateStats()
    {
        bestScore.text = Stats.Instance.bestScore.ToString() + " " + statsBestScoreString;
        throwsTotal.text = Stats.Instance.throwsTotal.ToString() + " " + statsThrowsTotalString;
        caughtTotal.text = Stats.Instance.caughtTotal.ToString() + " " + statsCaughtTotalString;
        caughtNice.text = Stats.Instance.caughtNice.ToString() + " " + statsCaughtNiceString;
        caughtGreat.text = Stats.Instance.caughtGreat.ToString() + " " + statsCaughtGreatString;
        caughtExcellent.text = Stats.Instance.caughtExcellent.ToString() + " " + statsCaughtExcellentString;
        catchRate.text = Stats.Instance.CaughtRate.ToString() + statsCaughtRateString;
        pointsTotal.text = Stats.Instance.totalPoints.ToString() + statsPointsString;
    }

    /// <summary>
    /// Worked example with the defaults: the threshold starts at 1 × 20 = 20 throws, then 30, 40,
    /// 50 and 60, and stays at 60 once the multiplier reaches 3.
    /// </summary>
    public void CheckShowAd()
    {
        var data = Singleton<GameSettings>.Instance.data;

        if (data.currentThrowCountForAd >= data.currentCountMultiplier * data.throwCountForAd)
        {
            Debug.Log("AD SHOW");
            Reklama.ShowVideolAd();
            // The throw counter restarts after each ad, so the next threshold counts from zero.
            data.currentThrowCountForAd = 0;

            if (data.currentCountMultiplier < data.throwCountMaxMultiplier)
            {
                data.currentCountMultiplier += 0.5f;
            }   
        }
    }

    //dodavanje poena
    private void UpdateScore(int s)
    {
        // Adds the catch's points to the round score and refreshes its label.
        currentScore += s;
        score.text = currentScore.ToString();
    }

    /// <summary>
    /// Ticks the chosen team's checkmark and saves the choice; an index outside 0 to 2 changes no
    /// checkmark but is still stored and saved.
    /// </summary>
    public void ChangeTeam(int index)
    {
        if (index == 0)
        {
            redCheck.enabled = true;
            yellowCheck.enabled = blueCheck.enabled = false;
        }
        else if (index == 1)
        {
            blueCheck.enabled = true;
            yellowCheck.enabled = redCheck.enabled = false;
        }
        else if (index == 2)
        {
            yellowCheck.enabled = true;
            blueCheck.enabled = redCheck.enabled = false;
        }

        Singleton<GameSettings>.Instance.data.team = index;
        Singleton<GameSettings>.Instance.SaveAll();

        // In the game this also closes the first-catch chooser and restores the buttons it hid.
        if (currentScreen == Screens.Game)
        {
            choosePopup.SetActive(false);
            backButton.SetActive(true);
            achievButton.SetActive(true);

            SetPointsColor();
        }
        else if (currentScreen == Screens.Wars)
        {
            // Picking a team while the wars screen shows calls Reklama.ShowVideolAd.
            Reklama.ShowVideolAd();
        }
    }

    /// <summary>
    /// The flag is set before the popup opens, so it is offered once; ChangeTeam's SaveAll writes
    /// the flag to storage.
    /// </summary>
    public void CheckShowChoosePopup()
    {
        if (!Singleton<GameSettings>.Instance.data.chooseTeamPopupShown)
        {
            Singleton<GameSettings>.Instance.data.chooseTeamPopupShown = true;

            choosePopup.SetActive(true);
            backButton.SetActive(false);
            achievementsGUI.SetActive(false);
            achievButton.SetActive(false);
            // Forces the game state so ChangeTeam closes the popup and restores the game buttons.
            currentScreen = Screens.Game;
        }
    }

    public void UpdateWars()
    {
        // Re-applies the stored team to refresh the checkmarks before the totals are fetched.
        ChangeTeam(Singleton<GameSettings>.Instance.data.team);

        StartCoroutine(GetScores());
    }

    bool isGettingScores = false;
    /// <summary>
    /// Fetches the three team totals as comma-separated text, stores each one that parsed, then
    /// updates the labels and the world image colour.
    /// </summary>
    private IEnumerator GetScores()
    {
        // Guards against overlapping requests; a second call while one is running does nothing.
        if (isGettingScores)
        {
            yield break;
        }
        else
        {
            isGettingScores = true;
        }

        WWW www = new WWW(scores_url);
        yield return www;

        string[] scores = www.text.Split(',');

        Debug.Log(www.text);
        www.Dispose();

        int red = -1;
        int blue = -1;
        int yellow = -1;

        // The reply must split into exactly three parts, or all three totals keep their previous
        // values.
        if (scores != null && scores.Length == 3)
        {
            if (scores[0] != null)
            {
                // TryParse writes 0 when parsing fails, so -1 survives only when the reply does
                // not have three parts.
                int.TryParse(scores[0], out red);
            }

            if (scores[1] != null)
            {
                int.TryParse(scores[1], out blue);
            }

            if (scores[2] != null)
            {
                int.TryParse(scores[2], out yellow);
            }
        }

        Debug.Log("GET SCORES: " + red + ", " + blue + ", " + yellow);

        if (red != -1)
        {
            Stats.Instance.teamRed = red;
        }

        if (blue != -1)
        {
            Stats.Instance.teamBlue = blue;
        }

        if (yellow != -1)
        {
            Stats.Instance.teamYellow = yellow;
        }

        isGettingScores = false;

        redPoints.text = "RED: " + Stats.Instance.teamRed + " points";
        bluePoints.text = "BLUE: " + Stats.Instance.teamBlue + " points";
        yellowPoints.text = "YELLOW: " + Stats.Instance.teamYellow + " points";

        // The colour changes only for a strict leader; on a tie for first the image keeps its
        // previous colour.
        if (Stats.Instance.teamRed > Stats.Instance.teamBlue && Stats.Instance.teamRed > Stats.Instance.teamYellow)
        {
            worldImage.color = Color.red;
        }

        if (Stats.Instance.teamBlue > Stats.Instance.teamRed && Stats.Instance.teamBlue > Stats.Instance.teamYellow)
        {
            worldImage.color = Color.blue;
        }

        if (Stats.Instance.teamYellow > Stats.Instance.teamBlue && Stats.Instance.teamYellow > Stats.Instance.teamRed)
        {
            worldImage.color = Color.yellow;
        }
    }

    public void SendScore()
    {
        StartCoroutine(SendScoreUpdate());
    }

    /// <summary>
    /// Sends the batched points to the table of the player's team and clears the batch.
    /// </summary>
    private IEnumerator SendScoreUpdate()
    {
        int t = Singleton<GameSettings>.Instance.data.team;

        // With no valid team (for example the default -1) nothing is sent and the batch keeps
        // growing.
        if (t < 0 || t > 2)
        {
            yield break;
        }

        int points = Singleton<GameSettings>.Instance.data.batchedPoints;
        // Capped at 315, the most 15 hits can earn (15 × 21).
        points = Mathf.Clamp(points, 0, 315);

        string table = t == 0 ? "team_red" : t == 1 ? "team_blue" : "team_yellow";

        // The batch is cleared before the request completes; if the request fails, the error is
        // logged and the batch is not restored.
        Singleton<GameSettings>.Instance.data.batchedHits = 0;
        Singleton<GameSettings>.Instance.data.batchedPoints = 0;

        WWWForm form = new WWWForm();
        form.AddField("score", points);
        form.AddField("table", table);
        WWW w = new WWW(insert_url, form);

        yield return w;

        if (w.error != null)
        {
            Debug.Log(w.error);
        }
        else
        {
            Debug.Log("insert ok");
        }
        w.Dispose();
    }
}

/// <summary>
/// Serializable so the public fields, with their defaults, can be stored and reloaded.
/// </summary>
[Serializable]
public class SaveData
{
    public SL_Achievement[] achievements;
    public SL_Options options;
    public bool firstStart = true;//prvi start igrice
    public int throwsTotal;//ukupan broj bacanja
    public int caughtTotal;//ukupan broj pogodjenih meta
    public int caughtRate;//procenat pogodjenosti metete
    public int caughtNice;//ukupan broj NICE
    public int caughtGreat;//ukupan broj GREAT
    public int caughtExcellent;//ukupan broj EXCELLENT
    public int totalPercent;
    public int totalPoints;
    public int bestScore;//najbolji score
    public int throwCountMaxMultiplier = 3;//maksimalan broj povecavanja tarci za gledanje reklame
    public int throwCountForAd = 20;//broj bacanja za reklamu
    public float currentCountMultiplier = 1f;//povecavanje tarci za reklamu
    public int currentThrowCountForAd = 0;//trenutni broj bacanja za reklamu
    /// <summary>
    /// -1 means no team chosen yet; 0, 1 and 2 are red, blue and yellow in ChangeTeam and
    /// SendScoreUpdate.
    /// </summary>
    public int team = -1;

    /// <summary>
    /// Set on the first catch so the team chooser opens only once.
    /// </summary>
    public bool chooseTeamPopupShown = false;

    /// <summary>
    /// Points and hits collected since the last send; SendScoreUpdate resets both after 15 hits.
    /// </summary>
    public int batchedPoints = 0;
    public int batchedHits = 0;

    /// <summary>
    /// Music, sound and the everyplay option all start enabled.
    /// </summary>
    public SaveData()
    {
        options.music = true;
        options.sound = true;
        options.everyplay = true;
    }
}
