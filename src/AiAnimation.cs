using UnityEngine;

/// <summary>
/// The enemy's Animator; its bools tell what the enemy is playing.
/// </summary>
public class AiAnimation : MonoBehaviour
{
    public static AiAnimation Share;
    public Animator animator;

    void Awake()
    {
        Share = this;
    }

    public bool isPlayingImpactAnimation()
    {
        return animator.GetBool("impact");
    }

    public bool isPlayingPunchAnimation()
    {
        return animator.GetBool("attack");
    }
}
