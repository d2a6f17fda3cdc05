using UnityEngine;

/// <summary>
/// The fighter's Animator and the avatars of the team's wrestler models.
/// </summary>
public class playerAnimation : MonoBehaviour
{
    public static playerAnimation Share;

    public Animator animator;
    public Avatar[] avatars;
    public bool reEnter, gettingUp;
    public static bool isCovered;
    public static int totalPunchDefended;

    void Awake()
    {
        Share = this;
    }

    public void AssignAvatar()
    {
        for (int i = 0; i < LevelManager.instance.Players.Length; i++)
        {
            if (LevelManager.instance.Players[i].activeSelf)
                animator.avatar = avatars[i];
        }
    }
}
