using UnityEngine;

/// <summary>
/// On the ball, disabled until the throw. A thrown ball that is not caught within its life time,
/// or that falls below the floor, is spent and removed, and the catches in a row start again.
/// </summary>
public class DestroyScript : MonoBehaviour
{
    public float lifeTime = 3f;
    public float floor = -1f;

    private bool isDead = false;
    public bool IsDead { get { return isDead; } }

    private void Update()
    {
        lifeTime -= Time.deltaTime;

        if (!isDead && (lifeTime <= 0 || transform.position.y < floor))
        {
            isDead = true;
            FlickThrowTouch.catchesInRow = 0;
            Destroy(gameObject);
        }
    }
}
