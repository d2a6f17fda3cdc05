using UnityEngine;

/// <summary>
/// Dialog telling how many more coins are needed.
/// </summary>
public class InsufficientAmountDialogListener : MonoBehaviour
{
    public static string descriptionText;
    public UILabel description;

    void Start()
    {
        description.text = descriptionText + " " + GameConstants.neededCoins;
    }

    public void closeButtonClicked()
    {
        Destroy(gameObject);
    }
}
