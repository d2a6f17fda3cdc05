/*
 * Only holds the static resetDailyChallenge flag, which stays false until some script sets it.
 */
using UnityEngine;

public class SelectEnemyPlayerScript : MonoBehaviour
{
    public static bool resetDailyChallenge;
}
