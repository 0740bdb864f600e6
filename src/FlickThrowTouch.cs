using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the ball: while a round runs, a press starts a flick and the release throws the ball toward
/// the screen point where the finger lifted, faster for a faster flick.
/// </summary>
public class FlickThrowTouch : MonoBehaviour
{
    public CircleCollider2D circleCollider;

    public float minFlick = 60f; //pixels the finger must go up
    public float speedPerPixel = 0.002f; //ball speed for each pixel a second of the flick
    public float minSpeed = 5f, maxSpeed = 15f;
    public float curveBend = 0.2f; //sideways bend, as a part of the flick's length, that makes a curve ball
    public float spinSpeed = 720f;

    /// <summary>
    /// Catches in a row; it outlives the balls, and DestroyScript sets it back to 0 on a miss.
    /// </summary>
    public static int catchesInRow = 0;

    private Rigidbody myRigidbody;
    private List<Vector3> path;
    private float pressTime;
    private bool isThrown = false;

    private bool isCurveBall = false;
    public bool IsCurveBall { get { return isCurveBall; } }

    private float spin;

    private void Awake()
    {
        myRigidbody = GetComponent<Rigidbody>();
        path = new List<Vector3>();
    }

    private void Update()
    {
        if (isThrown)
        {
            if (isCurveBall)
            {
                spin += spinSpeed * Time.deltaTime;
                transform.localRotation = Quaternion.Euler(0, 0, spin);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if (Singleton<GameController>.Instance.CurrentScreen == GameController.Screens.Game)
            {
                path.Clear();
                path.Add(Input.mousePosition);
                pressTime = Time.time;
                Singleton<GameController>.Instance.ShowCircles();
            }
        }
        else if (path.Count > 0 && Input.GetMouseButton(0))
        {
            path.Add(Input.mousePosition);
        }
        else if (path.Count > 0 && Input.GetMouseButtonUp(0))
        {
            path.Add(Input.mousePosition);
            Throw();
            path.Clear();
        }
    }

    private void Throw()
    {
        Vector3 start = path[0];
        Vector3 end = path[path.Count - 1];
        Vector3 flick = end - start;

        // A tap, a short drag or one that does not go up throws nothing; the ball stays ready.
        if (flick.y < minFlick)
        {
            return;
        }

        // The widest sideways bend of the path from the straight line between press and lift.
        Vector3 across = new Vector3(-flick.y, flick.x, 0).normalized;
        float bend = 0f;

        foreach (Vector3 point in path)
        {
            bend = Mathf.Max(bend, Mathf.Abs(Vector3.Dot(point - start, across)));
        }

        isCurveBall = bend > curveBend * flick.magnitude;

        float duration = Mathf.Max(Time.time - pressTime, Time.deltaTime);
        float speed = Mathf.Clamp(flick.magnitude / duration * speedPerPixel, minSpeed, maxSpeed);

        myRigidbody.isKinematic = false;
        myRigidbody.velocity = Camera.main.ScreenPointToRay(end).direction * speed;
        isThrown = true;

        Singleton<Stats>.Instance.throwsTotal++;
        Singleton<GameSettings>.Instance.data.currentThrowCountForAd++;
        Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.throwBall);
        Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.throw500);
        Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.throw10000);

        GetComponent<DestroyScript>().enabled = true;
        Singleton<GameController>.Instance.CreateNewBall();
    }

    public void StopBall()
    {
        myRigidbody.isKinematic = true;
        myRigidbody.velocity = Vector3.zero;
        GetComponent<DestroyScript>().enabled = false;

        catchesInRow++;

        if (catchesInRow == 2)
        {
            Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.twoInRow);
        }
        else if (catchesInRow == 10)
        {
            Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.tenInRow);
        }
    }
}
