/*
 * Drives one catchable target. It places itself at a random depth and scale, then either stays
 * still or moves along a side lane or across the screen. When its lifetime runs out it flees, and
 * when a live ball hits it, it plays a catch sequence. Each way out asks GameController for a
 * replacement and destroys the target's root. SetIndex offsets the start position that Awake
 * computed, and Start starts an idle loop of sounds and animations that runs until the target is
 * caught.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetScript : MonoBehaviour
{

    public enum Targets { cat = 0, knight, slime, zip }; //zip is expert slime
    public Targets target = Targets.cat;
    public AnimationCurve moveCurve, positionCurve, scaleCurve;
    public GameObject catchTextPivot, catchPercentPivot;
    public Transform[] catchPivots;
    public Transform catchParticles, fleeParticles;
    public Renderer[] myRenderers;
    public SoundManager.Sources[] mySounds;
    /// <summary>
    /// Set once a ball hits; it blocks further catches, the timeout flee and the idle sound loop.
    /// </summary>
    public bool Caught;
    /// <summary>
    /// Set by SetIndex: 0 stays still, 1 and 2 swing in depth on side lanes, and any higher value
    /// crosses the screen sideways.
    /// </summary>
    public int myIndex;
    public bool isMoving = false;

    private GameObject ball;
    private TargetAnimator myAnimator;
    private Transform myTransform;

    private Vector3 startPos, currentPos;
    public float moveXRange = 5, moveSpeed = 5;
    /// <summary>
    /// mT is the phase along moveCurve; expertXSpeed is the signed sideways speed, in units per
    /// second, of a crossing target.
    /// </summary>
    private float mT, expertXSpeed;

    private float ttl = 999999; //time to live

    private void Awake()
    {
        // Placement is applied to the parent, so the parent transform is what moves.
        myTransform = transform.parent;
        myAnimator = GetComponent<TargetAnimator>();

		Vector3 pos = Vector3.zero;

		// Until five catches, the sample is limited to 0 to 0.5, so early targets use only the
		// first half of the position and scale curves.
		float rng = Random.Range (0, Singleton<Stats>.Instance.caughtTotal < 5 ? 0.5f : 1);

		float newZ = positionCurve.Evaluate (rng);
		float newScale = scaleCurve.Evaluate (rng);

		pos.z = newZ;

		transform.parent.localScale = new Vector3 (newScale, newScale, newScale);
		transform.parent.position = pos;

        // Start and current positions begin here and may be overwritten by SetIndex.
        startPos = myTransform.position;
        currentPos = myTransform.position;
    }

    private void Start()
    {
        Singleton<SoundManager>.Instance.PlaySource(mySounds[Random.Range(0, mySounds.Length)]);
        StartCoroutine(SoundsUpdate());
    }

    private void Update()
    {
        if(isMoving)
        {
            //advanced targets move on their lanes with the animation curve
            if(myIndex == 1 || myIndex == 2)
            {
                mT += Time.deltaTime * moveSpeed;
                // The phase grows by moveSpeed per second and resets at 1, so with moveSpeed 5 one
                // sweep takes 0.2 s; the depth offset is scaled by moveXRange and clamped to -0.3
                // to 4.5.
                currentPos.z = Mathf.Clamp(startPos.z + moveXRange * moveCurve.Evaluate(mT), -0.3f, 4.5f);
                myTransform.position = currentPos;

                if (mT >= 1)
                    mT = 0;
            }
            else
            {
                currentPos.x += expertXSpeed * Time.deltaTime;
                myTransform.position = currentPos;

                // Crossing targets start at x = ±7, so passing ±7.1 means they have left the far
                // side.
                if (currentPos.x < -7.1f || currentPos.x > 7.1f)
                {
                    Singleton<GameController>.Instance.CheckHideDiffText(myIndex, false);
                    Singleton<GameController>.Instance.CreateTarget(myIndex, false, true);

                    Destroy(transform.root.gameObject);
                }
            }
        }


        ttl -= Time.deltaTime;
        // The Caught check stops a caught target from fleeing during its catch animation.
        if(ttl <= 0 && !Caught)
        {
            if(fleeParticles)
            {
                Transform p = Instantiate(fleeParticles, myTransform.position, Quaternion.identity);

                if (target == Targets.knight)
                {
					// Particle size grows linearly with the target's scale; for example, a knight
					// at scale 0.5 gets 4.5 * 0.5 - 0.45 = 1.8.
					p.localScale = Vector3.one * (4.5f * transform.parent.localScale.x - 0.45f);
                }
                else if (target == Targets.cat)
                {
					p.GetChild(0).localScale = Vector3.one * (22.9f * transform.parent.localScale.x - 0.206f);
                }

                p.GetComponentInChildren<ParticleSystem>().Play();
            }

            Singleton<GameController>.Instance.CheckHideDiffText(myIndex, false);
            // The last argument is true for every moving target and false for the still index 0.
            Singleton<GameController>.Instance.CreateTarget(myIndex, false, myIndex != 0);

            Destroy(transform.root.gameObject);
        }
    }

    //used by game controller to decide movement
    public void SetIndex(int index)
    {
        myIndex = index;

        // Index 0 keeps Awake's random placement and never moves.
        if(myIndex > 0)
        {
            isMoving = true;

            if (myIndex == 1)
            {
                // Side lanes shift 1.2 sideways and 1 deeper from Awake's position.
                startPos.x -= 1.2f;
                startPos.z += 1;
            }
            else if (myIndex == 2)
            {
                startPos.x += 1.2f;
                startPos.z += 1;
            }
            else
            {
                // With rng -1, the target starts at x = -7 and moves right; with rng 1, it starts
                // at 7 and moves left, at 0.3 to 1.5 units per second.
                float rng = Random.value < 0.5f ? -1 : 1;
                startPos = new Vector3(7 * rng, 0, 6.1f);
                expertXSpeed = Random.Range(0.3f, 1.5f) * rng * -1;
            }
                

            myTransform.position = startPos;
            currentPos = startPos;
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        // Only a live ball triggers a catch, and only once, because Caught is set right after.
        if (!Caught && col.gameObject.tag == "Ball" && !col.gameObject.GetComponent<DestroyScript>().IsDead )
        {
            Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.pokeHit);
            Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.catching);

            ball = col.gameObject;
            Singleton<GameController>.Instance.CatchTarget(catchTextPivot.transform.position, col.contacts[0].point, ball.GetComponent<FlickThrowTouch>().IsCurveBall, ball.GetComponent<FlickThrowTouch>().circleCollider, myIndex);
            Caught = true;
            StartCoroutine(CatchUpdate());
        }
    }

    //the catching animation
    private IEnumerator CatchUpdate()
    {
        FlickThrowTouch ftt = ball.GetComponent<FlickThrowTouch>();

        Singleton<GameController>.Instance.StopPercentFollow();
        // This count also widens Awake's placement range for later targets once it reaches 5.
        Singleton<Stats>.Instance.caughtTotal++;
        ftt.StopBall();

        isMoving = false;
        Vector3 origPos = ball.transform.position;

        // rng picks the catch pivot and later mirrors the particle child: pivot 0 keeps x scale 1,
        // any other flips it to -1.
        int rng = Random.Range(0, catchPivots.Length);
        Transform pivot = catchPivots[rng];

        Vector3 targetPos = pivot.position;
        Vector3 targetScale = Vector3.zero;

        yield return new WaitForSeconds(0.05f);

        while (!ball.transform.position.AlmostEquals(targetPos, 0.0001f))
        {
            // Each frame closes 20% of the remaining gap, so the ball eases in until it is within
            // 0.0001 of the pivot.
            ball.transform.position = Vector3.Lerp(ball.transform.position, targetPos, 0.2f);
            yield return 0;
        }

        Transform p = Instantiate(catchParticles, targetPos, catchParticles.rotation);
        p.GetChild(0).localScale = new Vector3(rng == 0 ? 1 : -1, 1, 1);

        // Parenting the target root to the detached pivot makes the shrink below scale the whole
        // target.
        pivot.parent = null;
        transform.root.parent = pivot;

        yield return new WaitForSeconds(1.2f);

        while (!pivot.localScale.AlmostEquals(Vector3.zero, 0.0001f))
        {
            // The pivot, and the target with it, loses 15% of its remaining scale per frame; the
            // ball then shrinks separately at 20%.
            pivot.localScale = Vector3.Lerp(pivot.localScale, Vector3.zero, 0.15f);
            yield return 0;
        }

        while (!ball.transform.localScale.AlmostEquals(Vector3.zero, 0.0001f))
        {
            ball.transform.localScale = Vector3.Lerp(ball.transform.localScale, targetScale, 0.2f);
            yield return 0;
        }

        Singleton<GameController>.Instance.CreateTarget(myIndex, false, myIndex != 0);

        // Destroy takes effect at frame end, so CheckShowAd still runs after the pivot and its
        // child target are queued for removal.
        Destroy(pivot.gameObject);
        Destroy(ball);

        Singleton<GameController>.Instance.CheckShowAd();
    }

    private IEnumerator SoundsUpdate()
    {
        while (!Caught)
        {
            // With integer arguments, the wait is a whole 7 to 17 seconds.
            float wait = Random.Range(7, 18);
            yield return new WaitForSeconds(wait);

            // Checked again because a catch may have happened during the wait.
            if (!Caught)
            {
                // The animation index and the sound index are drawn separately, both bounded by
                // the number of sounds.
                myAnimator.PlayAnimation(Random.Range(0, mySounds.Length));
                Singleton<SoundManager>.Instance.PlaySource(mySounds[Random.Range(0, mySounds.Length)]);
            }
        }
    }
}
