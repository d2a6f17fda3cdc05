/*
 * Enables the UITweener on each GameObject in its targets array.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public GameObject[] targets;

    public void enableTweenerOnTargets()
    {
        foreach (GameObject target in targets)
            target.GetComponent<UITweener>().enabled = true;
    }
}
