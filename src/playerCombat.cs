/*
 * Drives the Animator of the sibling playerAnimation. An attack sets AttackNum, the attack bool
 * and the Attack_ trigger, and one clip length later a coroutine clears the bool, the shared state
 * and the weapon flag. Only block_1 and block_3 change the static cover state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the fighter's attacks and blocks on its Animator.
/// </summary>
public class playerCombat : MonoBehaviour
{
    public enum myPlayerState { idle, attack, substitute }
    public static myPlayerState currentState;

    public enum playerState { defensive, offensive }
    public static playerState playerCurrentState;

    public bool canAct = true;

    void Awake()
    {
        currentState = myPlayerState.idle;
    }

    public void CallAttack(int type)
    {
        Animator a = GetComponent<playerAnimation>().animator;
        a.SetFloat("AttackNum", type);
        a.SetBool("attack", true);
        a.SetTrigger("Attack_");
        StartCoroutine(EndAttack(a));
    }

    IEnumerator EndAttack(Animator a)
    {
        // The wait is the length of the layer-0 clip playing at call time; the new trigger has not
        // been applied yet, so this can be the previous clip.
        yield return new WaitForSeconds(a.GetCurrentAnimatorClipInfo(0)[0].clip.length);
        a.SetBool("attack", false);
        currentState = myPlayerState.idle;
        GameConstants.attackingWithWeapon = false;
    }

    public void CallDefense(string name)
    {
        GetComponent<playerAnimation>().animator.SetTrigger(name);
        if (name == "block_1")
        {
            playerAnimation.isCovered = true;
        }
        else if (name == "block_3")
        {
            playerAnimation.isCovered = false;
            playerAnimation.totalPunchDefended = 0;
        }
    }
}
