/*
 * Each frame checks two one-shot flags in GameConstants and, for each one that is set, fills
 * playerLife or playerStamina to 100 and clears the flag, so another script only has to raise the
 * flag. Awake publishes the latest instance through the static field, and the pickup objects are
 * switched on or off as one group.
 */
using UnityEngine;

/// <summary>
/// Match objects and round state; gives back life or stamina bought in the HUD.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public GameObject currentPlayer, priPlayer, subEnemy;
    public GameObject[] Players;
    public GameObject[] pickupItems;
    public int currentRound = 1;
    public static int roundsPerGame = 3;
    public int currentSecond = 60;
    public bool shouldPlayPinAnimation, stopReferee, substitute;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (GameConstants.canGetEnergy)
        {
            GameConstants.playerLife = 100f;
            // Clearing the flag makes the refill happen once per request instead of pinning the
            // value at 100 every frame.
            GameConstants.canGetEnergy = false;
        }
        if (GameConstants.canGetStamina)
        {
            GameConstants.playerStamina = 100f;
            GameConstants.canGetStamina = false;
        }
    }

    public void Activate_PickupItems()
    {
        for (int i = 0; i < pickupItems.Length; i++)
            pickupItems[i].SetActive(true);
    }

    public void Deactivate_PickupItems()
    {
        for (int i = 0; i < pickupItems.Length; i++)
            pickupItems[i].SetActive(false);
    }
}
