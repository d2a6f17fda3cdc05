using UnityEngine;

/// <summary>
/// Tells a double click: a call within 0.2 s of the previous one.
/// </summary>
public class ClickManager : MonoBehaviour
{
    public static ClickManager instance;
    float lastClickTime = -1f;

    void Awake()
    {
        instance = this;
    }

    public bool DoubleClick()
    {
        bool isDouble = Time.time - lastClickTime < 0.2f;
        lastClickTime = Time.time;
        return isDouble;
    }
}
