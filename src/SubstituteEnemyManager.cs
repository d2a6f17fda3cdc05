/*
 * Only holds a serialized array of GameObjects named ownPlayers; no code runs here.
 */
using UnityEngine;

public class SubstituteEnemyManager : MonoBehaviour
{
    public GameObject[] ownPlayers;
}
