/*
 * Guides a first-time player through the combo menu in three steps by reparenting UI pieces onto a
 * tutorial panel and toggling pointer arrows. ShowCombos highlights the combo list. The menu
 * manager then calls PlayingCombo with the preview clip's length, which hides the panel during
 * playback and afterwards points at the add button. BuyCombo calls PointInventoryItems to show the
 * inventory, and ExitTutorial restores the inventory's parent, sets the menu state to Default and
 * hides this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ComboTutorialManager : MonoBehaviour {

    public GameObject combosContainer;
    public GameObject addButton;
    public GameObject removeButton;
    public GameObject itemsContainer;
    public GameObject priceDisplayer;
    

    public GameObject tutorialPanel;
    /// <summary>
    /// Parent that highlighted pieces return to when their step ends.
    /// </summary>
    public GameObject originToMoveTo;
    public GameObject combosPointer;
    public GameObject addPointer;
    public GameObject inventoryPointer;

    public Text descriptionText;

    /// <summary>
    /// Kept so PointAddButton can stop the wait when that step is reached early.
    /// </summary>
    Coroutine comboWaitCoroutine;

	// Use this for initialization
	void Start () {
		// Outside tutorial mode, the tutorial object is hidden at once.
		if (ComboSelectionMenuManager.state == ComboSelectionMenuManager.ComboMenuStates.Tutorial)
        {
            ShowCombos();
        }
        else
        {
            HideTutorial();
        }
	}

    public void ShowCombos()
    {
        // Brings the combo list under the panel and points at it; the add button's pulse stays off
        // until its step.
        combosContainer.transform.parent = tutorialPanel.transform;
        descriptionText.text = "Select any combo from the list";

        iTween.ScaleFrom(descriptionText.gameObject, iTween.Hash("x", 0f, "y", 0f, "z", 0, "Time", 0.6f, "ignoretimescale", true, "EaseType", "easeOutBounce"));
        iTween.ScaleTo(descriptionText.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "Time", 0.6f, "ignoretimescale", true, "EaseType", "easeOutBounce", "delay", 1));

        combosPointer.SetActive(true);
        addPointer.SetActive(false);
        inventoryPointer.SetActive(false);
        addButton.GetComponent<TweenScale>().enabled = false;
    }
    public void PlayingCombo(float ofSeconds)
    {
        comboWaitCoroutine = StartCoroutine(WaitForComboToPlay(ofSeconds));
        combosContainer.transform.parent = originToMoveTo.transform;
        addButton.transform.parent = tutorialPanel.transform;
        priceDisplayer.transform.parent = tutorialPanel.transform;
        combosPointer.SetActive(false);
        priceDisplayer.SetActive(false);
        tutorialPanel.SetActive(false);
        originToMoveTo.SetActive(false);
        itemsContainer.SetActive(false);
    }

    IEnumerator WaitForComboToPlay(float w)
    {
        // Returns 0.25 s before the clip length. With a 2 s clip, the menu resets at 1.7 s and the
        // panel reappears at 1.75 s.
        yield return new WaitForSeconds(w - 0.25f);
        priceDisplayer.SetActive(true);
        tutorialPanel.SetActive(true);
        originToMoveTo.SetActive(true);
        itemsContainer.SetActive(true);
        PointAddButton();
    }
    public void PointAddButton()
    {
        if (comboWaitCoroutine != null)
        {
            StopCoroutine(comboWaitCoroutine);
        }
        addButton.GetComponent<TweenScale>().enabled = true;
        descriptionText.text = "Click button to add combo for its price";

        iTween.ScaleFrom(descriptionText.gameObject, iTween.Hash("x", 0f, "y", 0f, "z", 0, "Time", 0.6f, "ignoretimescale", true, "EaseType", "easeOutBounce"));
        iTween.ScaleTo(descriptionText.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "Time", 0.6f, "ignoretimescale", true, "EaseType", "easeOutBounce", "delay", 1));

        combosPointer.SetActive(false);
        addPointer.SetActive(true);
        inventoryPointer.SetActive(false);
    }

    public void PointInventoryItems()
    {
        // Moves the add button and price back to the origin and brings the inventory under the
        // panel.
        addButton.transform.parent = originToMoveTo.transform;
        priceDisplayer.transform.parent = originToMoveTo.transform;
        itemsContainer.transform.parent = tutorialPanel.transform;
        addButton.GetComponent<TweenScale>().enabled = false;
        descriptionText.text = "Combo is added to your inventory";

        iTween.ScaleFrom(descriptionText.gameObject, iTween.Hash("x", 0f, "y", 0f, "z", 0, "Time", 0.6f, "ignoretimescale", true, "EaseType", "easeOutBounce"));
        iTween.ScaleTo(descriptionText.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "Time", 0.6f, "ignoretimescale", true, "EaseType", "easeOutBounce", "delay", 1));

        combosPointer.SetActive(false);
        addPointer.SetActive(false);
        inventoryPointer.SetActive(true);
    }

    public void ExitTutorial()
    {
        itemsContainer.transform.parent = originToMoveTo.transform;
        combosPointer.SetActive(false);
        addPointer.SetActive(false);
        inventoryPointer.SetActive(false);
        // Re-enables the add button's pulse for normal use, and the Default state stops BuyCombo
        // from calling back into the tutorial.
        addButton.GetComponent<TweenScale>().enabled = true;
        ComboSelectionMenuManager.state = ComboSelectionMenuManager.ComboMenuStates.Default;

        HideTutorial();
    }

    public void HideTutorial()
    {
        this.transform.gameObject.SetActive(false);
    }
}
