/*
 * A singleton, set in Awake, that moves one positioner object onto either the substitute corner or
 * the incoming point, copying both position and rotation. It also swaps which entry of its Players
 * array is the active one.
 */
using UnityEngine;

/// <summary>
/// The partner waiting outside the ring and the points where fighters leave and enter.
/// </summary>
public class SubstitutePlayerManager : MonoBehaviour
{
    public static SubstitutePlayerManager instance;

    public GameObject subPositioner;
    public Transform subCorner, incomingPoint;
    public GameObject[] Players;

    void Awake()
    {
        instance = this;
    }

    public void SetPositionForSub()
    {
        subPositioner.transform.position = subCorner.position;
        subPositioner.transform.eulerAngles = subCorner.eulerAngles;
    }

    public void SetPositionForIncoming()
    {
        subPositioner.transform.position = incomingPoint.position;
        subPositioner.transform.eulerAngles = incomingPoint.eulerAngles;
    }

    public void SubstitutePlayer()
    {
        // CurrentActivePlayer counts from 1: a value of 2 leaves only Players[1] active and
        // switches every other entry off.
        for (int i = 0; i < Players.Length; i++)
            Players[i].SetActive(i == GameConstants.CurrentActivePlayer - 1);
    }
}
