// Scene 0, built in code: what the Unity editor's scene file would hold. Art and sounds are blank
// placeholders; prefabs wait under an inactive holder, so only their clones run.
using UnityEngine;
using UnityEngine.UI;

public static class Scene0
{
    public static void Build()
    {
        new GameObject("Stats").AddComponent<Stats>();
        new GameObject("GameSettings").AddComponent<GameSettings>();
        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("AchievementsManager").AddComponent<AchievementsManager>();
        // The MainCamera tag is what Camera.main looks for, and FlickThrowTouch aims each throw
        // through Camera.main.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0.3f, -1.2f);

        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        // Canvas has no parent; each screen below it is an inactive child at local (0, 0).
        Transform canvas = Ui("Canvas", null, 0, 0).transform;
        GameController gc = new GameObject("GameController").AddComponent<GameController>();
        gc.canvasTransform = canvas;

        gc.menuGUI = Ui("Menu", canvas, 0, 0, false);
        Transform menu = gc.menuGUI.transform;
        // The pulse curves run over 0 to 1: the image value dips from 1 to 0.6 and back, the z
        // shake swings from -5 to 5 and back, and the scale peaks at 1.1 halfway.
        ButtonAnimation pulse = Button("PlayButton", menu, 540, 1100, "PLAY").gameObject.AddComponent<ButtonAnimation>();
        pulse.images = new[] { pulse.GetComponent<Image>() };
        pulse.curves = new[] { new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0.6f), new Keyframe(1, 1)) };
        pulse.shakeZ = new AnimationCurve(new Keyframe(0, -5), new Keyframe(0.5f, 5), new Keyframe(1, -5));
        pulse.scale = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.1f), new Keyframe(1, 1));
        pulse.speed = 2;
        pulse.speedShake = 1;
        pulse.speedScale = 1.5f;
        Button("AchievementsButton", menu, 540, 900, "ACHIEVEMENTS");
        Button("TipsButton", menu, 540, 750, "TIPS");
        Button("WarsButton", menu, 540, 600, "TEAM WARS");
        // NoMusic is a hidden child of the ToggleMusic button with a position local to it, so it
        // sits at (400, 400) in the menu, the button's (200, 200) plus its own.
        gc.noMusic = Ui("NoMusic", Button("ToggleMusic", menu, 200, 200, "MUSIC").transform, 200, 200, false);
        gc.noMusic.AddComponent<Image>();
        Button("ChangeRoom", menu, 880, 200, "ROOM");

        gc.gameGUI = Ui("Game", canvas, 0, 0, false);
        Transform game = gc.gameGUI.transform;
        gc.timer = Label("Timer", game, 540, 1850, "90");
        gc.score = Label("Score", game, 540, 1750, "0");
        gc.rate = Label("Rate", game, 150, 1850, "% catch rate");
        gc.caught = Label("Caught", game, 150, 1800, "caught");
        gc.throws = Label("Throws", game, 930, 1850, "throws");
        gc.points = Label("Points", game, 930, 1800, "points");
        // The level labels start hidden; the two Advanced labels stand at x 100 and 980, either
        // side of the centre.
        gc.basic = Label("Basic", game, 540, 800, "BASIC", false).transform;
        gc.advanced = new[] { Label("Advanced1", game, 100, 800, "ADVANCED", false).transform, Label("Advanced2", game, 980, 800, "ADVANCED", false).transform };
        gc.expert = Label("Expert", game, 540, 1000, "EXPERT", false).transform;
        // Four slots in each array, one for each of the four target prefabs built below, all
        // hidden and with empty text.
        gc.catchTextGO = new GameObject[4];
        gc.catchText = new Text[4];
        gc.catchPercentGO = new GameObject[4];
        gc.catchPercent = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            gc.catchText[i] = Label("CatchText" + i, game, 540, 1200, "", false);
            gc.catchTextGO[i] = gc.catchText[i].gameObject;
            gc.catchPercent[i] = Label("CatchPercent" + i, game, 540, 700, "", false);
            gc.catchPercentGO[i] = gc.catchPercent[i].gameObject;
        }
        // These three arrays are only sized here; all their entries stay null.
        gc.catchTextPivot = new GameObject[4];
        gc.catchPercentPivot = new GameObject[4];
        gc.circleAnimation = new CircleAnimation[4];
        gc.backButton = Button("BackButton", game, 100, 100, "BACK").gameObject;
        // Names repeat across screens (AchievementsButton here and in the menu, BackButton on four
        // screens); Program.Click takes the first enabled one that is active in the hierarchy, so
        // only the copy on the visible screen answers.
        gc.achievButton = Button("AchievementsButton", game, 980, 100, "ACHIEVEMENTS").gameObject;

        gc.achievementsGUI = Ui("Achievements", canvas, 0, 0, false);
        Transform stats = gc.achievementsGUI.transform;
        gc.bestScore = Label("BestScore", stats, 540, 1500, "best score");
        gc.throwsTotal = Label("ThrowsTotal", stats, 540, 1400, "throws");
        gc.caughtTotal = Label("CaughtTotal", stats, 540, 1300, "caught");
        gc.caughtNice = Label("CaughtNice", stats, 540, 1200, "NICE");
        gc.caughtGreat = Label("CaughtGreat", stats, 540, 1100, "GREAT");
        gc.caughtExcellent = Label("CaughtExcellent", stats, 540, 1000, "EXCELLENT");
        gc.catchRate = Label("CatchRate", stats, 540, 900, "% catch rate");
        gc.pointsTotal = Label("PointsTotal", stats, 540, 800, " points");
        Button("BackButton", stats, 100, 100, "BACK");

        gc.tipsGUI = Ui("Tips", canvas, 0, 0, false);
        Label("Tip", gc.tipsGUI.transform, 540, 1000, "Flick the ball up at a target; catch it while the ring is small.");
        Button("BackButton", gc.tipsGUI.transform, 100, 100, "BACK");

        gc.warsGUI = Ui("Wars", canvas, 0, 0, false);
        Transform wars = gc.warsGUI.transform;
        gc.worldImage = Ui("World", wars, 540, 1300).AddComponent<Image>();
        gc.redPoints = Label("RedPoints", wars, 540, 1000, "");
        gc.bluePoints = Label("BluePoints", wars, 540, 900, "");
        gc.yellowPoints = Label("YellowPoints", wars, 540, 800, "");
        // Only the Team Wars check marks reach GameController; the same call for the choose popup
        // below discards its three.
        Image[] checks = TeamButtons(wars, 600);
        gc.redCheck = checks[0];
        gc.blueCheck = checks[1];
        gc.yellowCheck = checks[2];
        Button("BackButton", wars, 100, 100, "BACK");

        gc.scoreGUI = Ui("ScorePanel", canvas, 0, 0, false);
        gc.scoreGUI.AddComponent<ScaleObject>();
        Label("GameOver", gc.scoreGUI.transform, 540, 1300, "TIME'S UP");
        gc.gameOverScore = Label("GameOverScore", gc.scoreGUI.transform, 540, 1150, "0");
        gc.gameOverBestscore = Label("GameOverBestScore", gc.scoreGUI.transform, 540, 1050, "0");
        gc.gameOverButton = Button("GameOverButton", gc.scoreGUI.transform, 540, 800, "OK");

        gc.choosePopup = Ui("ChoosePopup", canvas, 0, 0, false);
        gc.choosePopup.AddComponent<ScaleObject>();
        Label("ChooseTeam", gc.choosePopup.transform, 540, 1200, "CHOOSE YOUR TEAM");
        TeamButtons(gc.choosePopup.transform, 1000);

        gc.pointsPrefab = Label("PointsLabel", prefabs, 0, 0, "").transform;
        gc.pointsPrefab.gameObject.AddComponent<ScoreLabelAnimation>();
        // The two rooms differ only in name and in the sorting order of their walls, 1000 and
        // 1001.
        gc.rooms = new[] { Room("Room1", prefabs, 1000), Room("Room2", prefabs, 1001) };
        // One catch and one flee particle prefab are shared by all four targets.
        Transform catchParticles = Particles("CatchParticles", prefabs);
        Transform fleeParticles = Particles("FleeParticles", prefabs);
        gc.TargetPrefabs = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Each index 0 to 3 is cast to a target kind, whose name becomes the root's name and
            // must also name a SoundManager.Sources member, or the Enum.Parse in Target throws.
            gc.TargetPrefabs[i] = Target((TargetScript.Targets)i, prefabs, catchParticles, fleeParticles);
        }
        gc.ballPrefab = Ball(prefabs);

    }

    private static GameObject Ui(string name, Transform parent, float x, float y, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        // The position is set after the parent, so x and y are relative to the parent; the active
        // state is set last.
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    private static Text Label(string name, Transform parent, float x, float y, string text, bool active = true)
    {
        Text label = Ui(name, parent, x, y, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Named after the GameController method it calls.</summary>
    private static Button Button(string name, Transform parent, float x, float y, string text)
    {
        GameObject go = Ui(name, parent, x, y);
        // The Image is the button's target graphic, and the caption is a child Text named after
        // the button plus Label, centred on it.
        MultiImageButton button = go.AddComponent<MultiImageButton>();
        button.targetGraphic = go.AddComponent<Image>();
        Label(name + "Label", go.transform, 0, 0, text);
        return button;
    }

    /// <summary>The three ChangeTeam buttons, each with its check mark.</summary>
    private static Image[] TeamButtons(Transform parent, float y)
    {
        var checks = new Image[3];
        string[] teams = { "RED", "BLUE", "YELLOW" };
        for (int i = 0; i < 3; i++)
        {
            // x is 200, 540 and 880 for red, blue and yellow; all three are named ChangeTeam, so
            // Program.Click reaches only the first visible one and can only pass it the number
            // typed after the name.
            Button team = Button("ChangeTeam", parent, 200 + 340 * i, y, teams[i]);
            // Each check sits 60 above its button's centre and starts disabled.
            checks[i] = Ui(teams[i] + "Check", team.transform, 0, 60).AddComponent<Image>();
            checks[i].enabled = false;
        }
        return checks;
    }

    private static GameObject Room(string name, Transform prefabs, int order)
    {
        var room = new GameObject(name);
        room.transform.parent = prefabs;
        var walls = new GameObject("Walls");
        walls.transform.parent = room.transform;
        walls.AddComponent<Renderer>();
        // Walls carry the room's renderer and sorting order; the room root itself has no
        // components.
        walls.AddComponent<SortingOrder>().order = order;
        return room;
    }

    private static Transform Particles(string name, Transform prefabs)
    {
        var root = new GameObject(name);
        root.transform.parent = prefabs;
        var particles = new GameObject("Particles");
        particles.transform.parent = root.transform;
        particles.AddComponent<ParticleSystem>();
        // The root is returned, with the ParticleSystem one level down on a child named Particles.
        return root.transform;
    }

    private static Transform Child(string name, Transform parent, float x, float y, float z)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        child.localPosition = new Vector3(x, y, z);
        return child;
    }

    private static GameObject Target(TargetScript.Targets kind, Transform prefabs, Transform catchParticles, Transform fleeParticles)
    {
        // Body, ring, shadow and catch pivots are siblings under the root, so moving Body does not
        // carry the others along.
        Transform root = Child(kind.ToString(), prefabs, 0, 0, 0);
        GameObject body = Child("Body", root, 0, 0, 0).gameObject;
        TargetScript target = body.AddComponent<TargetScript>();
        target.target = kind;
        // moveCurve dips to -0.15 halfway and returns to 0, positionCurve rises from 2.5 to 3.5,
        // and scaleCurve shrinks from 1 to 0.85.
        target.moveCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, -0.15f), new Keyframe(1, 0));
        target.positionCurve = new AnimationCurve(new Keyframe(0, 2.5f), new Keyframe(1, 3.5f));
        target.scaleCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.85f));
        target.moveSpeed = 0.25f;
        // The text pivot sits 0.7 above the body's centre and the percent pivot 0.7 below; the two
        // catch pivots sit 0.35 left and right of the root and 0.35 up.
        target.catchTextPivot = Child("TextPivot", body.transform, 0, 0.7f, 0).gameObject;
        target.catchPercentPivot = Child("PercentPivot", body.transform, 0, -0.7f, 0).gameObject;
        target.catchPivots = new[] { Child("CatchPivotLeft", root, -0.35f, 0.35f, 0), Child("CatchPivotRight", root, 0.35f, 0.35f, 0) };
        target.catchParticles = catchParticles;
        target.fleeParticles = fleeParticles;
        target.myRenderers = new[] { body.AddComponent<Renderer>() };
        target.mySounds = new[] { (SoundManager.Sources)System.Enum.Parse(typeof(SoundManager.Sources), kind.ToString()) };
        body.AddComponent<SphereCollider>().radius = 0.5f;
        body.AddComponent<Animator>();
        body.AddComponent<TargetAnimator>();

        GameObject ring = Child("Ring", root, 0, 0, 0).gameObject;
        // The ring's collider (radius 0.6) is larger than the body's sphere (radius 0.5);
        // CircleAnimation looks both collider and renderer up on this same object, so both are
        // added here.
        ring.AddComponent<CircleCollider2D>().radius = 0.6f;
        // The ring starts invisible; CircleAnimation.SetVisible turns its renderer on.
        ring.AddComponent<Renderer>().enabled = false;
        ring.AddComponent<CircleAnimation>();

        GameObject shadow = Child("Shadow", root, 0, -0.5f, 0).gameObject;
        shadow.AddComponent<Renderer>();
        // Shadow starts 0.5 below the root, matching its grounded height.
        shadow.AddComponent<ShadowGrounded>().height = -0.5f;
        return root.gameObject;
    }

    private static GameObject Ball(Transform prefabs)
    {
        GameObject ball = Child("Ball", prefabs, 0, 0, 0).gameObject;
        ball.tag = "Ball";
        ball.AddComponent<Renderer>();
        ball.AddComponent<SphereCollider>().radius = 0.1f;
        Rigidbody body = ball.AddComponent<Rigidbody>();
        // Kinematic and without gravity, the ball stays where it is put; Throw makes it
        // non-kinematic but leaves gravity off, so a thrown ball flies straight at its set
        // velocity.
        body.isKinematic = true;
        body.useGravity = false;
        // Disabled so the ball's three-second life only counts down after Throw enables it.
        ball.AddComponent<DestroyScript>().enabled = false;
        FlickThrowTouch flick = ball.AddComponent<FlickThrowTouch>();
        // The flick's circle collider sits on a child named Circle at the ball's centre, radius
        // 0.1 like the sphere.
        flick.circleCollider = Child("Circle", ball.transform, 0, 0, 0).gameObject.AddComponent<CircleCollider2D>();
        flick.circleCollider.radius = 0.1f;
        return ball;
    }
}
