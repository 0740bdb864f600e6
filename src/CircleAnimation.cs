using UnityEngine;

/// <summary>
/// The accuracy ring: while active it shrinks from full size to its smallest over the duration,
/// then starts again. Its CircleCollider2D shrinks with it.
/// </summary>
public class CircleAnimation : MonoBehaviour
{
    public CircleCollider2D circleCollider;
    public float fullScale = 1f, smallestScale = 0.2f, duration = 1f;

    private Renderer myRenderer;
    private bool isActive = false;
    private float t;

    private void Awake()
    {
        circleCollider = GetComponent<CircleCollider2D>();
        myRenderer = GetComponent<Renderer>();
    }

    private void Update()
    {
        if (isActive)
        {
            t += Time.deltaTime;

            if (t > duration)
            {
                t = 0;
            }

            transform.localScale = Vector3.one * Mathf.Lerp(fullScale, smallestScale, t / duration);
        }
    }

    public void SetActive(bool state)
    {
        isActive = state;
        t = 0;
    }

    public void SetVisible(bool state)
    {
        myRenderer.enabled = state;
    }

    /// <summary>
    /// 0 at full size, 100 at the smallest.
    /// </summary>
    public int GetPercent()
    {
        return (int)(100 * t / duration);
    }
}
