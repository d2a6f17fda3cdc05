// Stand-in for the NGUI plugin's widgets (UILabel, UISprite, UISlider, UIButton, tweeners,
// UILocalize, Localization): they keep the state that the game sets; nothing is drawn. Not NGUI's code.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public Color color = Color.white;
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;
    public bool isEnabled = true;
}

/// <summary>Tweeners only keep their enabled state; nothing is animated.</summary>
public class UITweener : MonoBehaviour
{
    public void Play(bool forward = true) { enabled = true; }

    public void ResetToBeginning() { }
}

public class TweenScale : UITweener { }

public class TweenColor : UITweener { }

public class UILocalize : MonoBehaviour
{
    [SerializeField] string mKey;

    /// <summary>Setting the key shows its text in the current language on the label beside it.</summary>
    public string key
    {
        get { return mKey; }
        set
        {
            mKey = value;
            UILabel label = GetComponent<UILabel>();
            if (label != null) label.text = Localization.Get(value);
        }
    }
}

public static class Localization
{
    public static string language = "English";

    public static void LoadAndSelect(string value) { language = value; }

    /// <summary>This stand-in holds no translations, so every key reads as itself.</summary>
    public static string Get(string key) { return key; }
}
