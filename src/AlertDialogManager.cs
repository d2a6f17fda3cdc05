/*
 * Fills the dialog from static fields when it starts, so those fields must be set before it is
 * created. Confirm raises the static event, if anyone listens, before the dialog destroys itself;
 * close only destroys it.
 */
using UnityEngine;

/// <summary>
/// Alert dialog; its confirm button raises AlertDialogConfirmButtonClicked.
/// </summary>
public class AlertDialogManager : MonoBehaviour
{
    public static event System.Action AlertDialogConfirmButtonClicked;
    public static string descriptionText;
    public static bool enableCloseButton, shouldShowCoinWidget;

    public UILabel description;
    public GameObject closeButton, coinWidget;

    void Start()
    {
        // The statics are read once here, so changing them later has no effect on a dialog that is
        // already open.
        description.text = descriptionText;
        closeButton.SetActive(enableCloseButton);
        coinWidget.SetActive(shouldShowCoinWidget);
    }

    public void confirmButtonClicked()
    {
        if (AlertDialogConfirmButtonClicked != null)
            AlertDialogConfirmButtonClicked();
        Destroy(gameObject);
    }

    public void closeButtonClicked()
    {
        Destroy(gameObject);
    }
}
