/*
 * A singleton set in Awake whose only state is the tutorialEnded flag.
 */
using UnityEngine;

public class TutorialMenuManager : MonoBehaviour
{
    public static TutorialMenuManager instance;
    public bool tutorialEnded;

    void Awake()
    {
        instance = this;
    }
}
