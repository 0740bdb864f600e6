using UnityEngine;

/// <summary>
/// Plays the target's idle animations, named idle0, idle1 and so on, on its Animator.
/// </summary>
public class TargetAnimator : MonoBehaviour
{
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void PlayAnimation(int index)
    {
        animator.Play("idle" + index);
    }
}
