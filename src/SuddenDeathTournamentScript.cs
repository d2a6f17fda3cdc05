/*
 * Builds the sudden-death bracket screen. It loads saved progress, unlocks slots up to the current
 * match, pulses the current opponent's flag, fills eight flags and names, derives the next
 * opponent in team2 and picks the result message. The Next button either opens the versus menu or
 * shows a confirmation dialog whose confirm event resets the tournament data and returns to the
 * main menu. That handler is removed before being added so it is never attached twice, and it is
 * removed again on restart and on destroy.
 */
using UnityEngine;

public class SuddenDeathTournamentScript : MonoBehaviour {
	public UISprite[] flags;
	public GameObject[] locked;
	public UILabel[] playerNames;
	public UILabel message;
	public UILabel totalKOTeamsLabel;
	public GameObject cup;
	public GameObject nextBtn;
	public GameObject arrow;

	void Start () {

		this.cup.SetActive (false);

		GameConstants.LoadSuddenDeathTournament ();

		// Match numbers 1 to 8 mean a match is pending. Match 3 unlocks locked[0..2] and pulses
		// flags[2] in yellow. At 9 or above no match is pending, so match 9 unlocks locked[0..7]
		// with no highlight. A match number below 1 would index flags[-1] and throw.
		if (GameConstants.suddenDeathMatchNumber < 9) {
			for (int i = 0; i < GameConstants.suddenDeathMatchNumber; i++) {
				this.locked[i].SetActive (false);
			}
			iTween.ScaleTo(flags [GameConstants.suddenDeathMatchNumber - 1].gameObject.transform.GetChild (0).gameObject,  iTween.Hash("x", 1.05f, "y", 1.05f, "z", 1f, "Time", 0.6f, "ignoretimescale", true, "EaseType", "linear", "looptype", "pingpong"));
			flags [GameConstants.suddenDeathMatchNumber - 1].gameObject.transform.GetChild (0).gameObject.GetComponent<UISprite>().color = Color.yellow;
		} 
		else  {
			for (int i = 0; i < GameConstants.suddenDeathMatchNumber - 1; i++) {
				this.locked[i].SetActive (false);
			}
		}
		// Team i goes to slot 8 - i, so team 8 fills slot 0 and team 1 fills slot 7. Each name
		// becomes its own localization key, and reloading the language applies the translation.
		for (int i = 8; i >= 1; i--)
		{
			flags[Mathf.Abs(i - 8)].spriteName = ControllerScript.getTeamNameInt(i);
			playerNames[Mathf.Abs(i - 8)].text = ControllerScript.getPlayerNameInt(i);
			
			playerNames[Mathf.Abs(i - 8)].GetComponent<UILocalize>().key = playerNames[Mathf.Abs(i - 8)].text;
			Localization.LoadAndSelect(Localization.language);
		}

		// Next opponent = total matches - (match - 1); with 8 matches and match 3 that is team 6,
		// the team shown in the pulsing slot flags[2]. After the last win it is 0.
		ControllerScript.team2 = GameConstants.suddenDeathTotalMatches - (GameConstants.suddenDeathMatchNumber - 1);

		// A missing saved key counts as a win, so a fresh tournament is not shown as knocked out.
		GameConstants.isSuddenMatchWinner = PlayerPrefs.GetInt ("isSuddenMatchWinner", 1);
		if (ControllerScript.team2 == 0 && GameConstants.isSuddenMatchWinner == 1) {
			message.text = "congratulations!!! you win the tournament.";
			this.cup.SetActive (true);
		}
		else if (ControllerScript.team2 > 0 && GameConstants.isSuddenMatchWinner == 1) {
			message.text = "knockout all teams.";
		}
		else {
			message.text = "you are knocked out !!!";
		}
		// Teams knocked out so far equal the matches already played, so match 3 shows 2.
		this.totalKOTeamsLabel.text = "" + (GameConstants.suddenDeathMatchNumber - 1);
		this.message.GetComponent<UILocalize>().key = this.message.text;
		Localization.LoadAndSelect(Localization.language);
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Returns to the career menu loaded from Resources and destroys this whole menu hierarchy.
	/// </summary>
	public void backButtonClicked () {
		MenuManager.state = MenuManager.MenuState.CAREER_MENU;
		Object.Instantiate(Resources.Load("Menus/CareerMenu"));
		Object.Destroy(this.transform.root.gameObject);
	}

	/// <summary>
	/// The three branches match the three messages set in Start: opponents remain after a win, the
	/// tournament is won, or the tournament is lost.
	/// </summary>
	public void nextButtonClicked () {
		// load versus after win
		if (ControllerScript.team2 > 0 && GameConstants.isSuddenMatchWinner == 1) {
			Instantiate (PrefabsContainer.instance.VersusMenuPrefab);
			Destroy(this.transform.root.gameObject);
		}
		else if (ControllerScript.team2 == 0 && GameConstants.isSuddenMatchWinner == 1) {
			// Removed before it is added, so a dialog closed without confirming leaves one
			// subscription, and restartSuddenDeathTournament or OnDestroy removes it.
			AlertDialogManager.AlertDialogConfirmButtonClicked -= AlertDialogConfirmButtonClicked;
			AlertDialogManager.AlertDialogConfirmButtonClicked += AlertDialogConfirmButtonClicked;
			AlertDialogManager.descriptionText = 	"current tournament will be reset?";
			AlertDialogManager.enableCloseButton  = true;
			AlertDialogManager.shouldShowCoinWidget  = false;
			Instantiate (PrefabsContainer.instance.AlertDialogue);
		}
		else {
			// The lost case loads the dialog from Resources rather than from PrefabsContainer, but
			// subscribes to the same confirm event.
			AlertDialogManager.AlertDialogConfirmButtonClicked -= AlertDialogConfirmButtonClicked;
			AlertDialogManager.AlertDialogConfirmButtonClicked += AlertDialogConfirmButtonClicked;
			AlertDialogManager.descriptionText = 	"tournament lost. Reset current data?";
			AlertDialogManager.shouldShowCoinWidget  = false;
			AlertDialogManager.enableCloseButton = true;
			Instantiate (Resources.Load ("SubMenus/AlertDialog"));
		}
	}

	//On confrim ---- reset Sudden death tournament data.
	void AlertDialogConfirmButtonClicked () {
		Debug.Log ("onclick Event recieved in button listener");
		GameConstants.SuddenDeathQuitAndResetStaticVariables(); 
		restartSuddenDeathTournament();
	}
	
	// A menu left with a closed dialog takes its subscription with it.
	void OnDestroy () {
		AlertDialogManager.AlertDialogConfirmButtonClicked -= AlertDialogConfirmButtonClicked;
	}

	/// <summary>
	/// The menu state is set to the career menu before the main menu scene loads.
	/// </summary>
	void restartSuddenDeathTournament () {
		MenuManager.state = MenuManager.MenuState.CAREER_MENU;
		ControllerScript.LoadMainMenuScene();
		// Event Unsubscribing
		AlertDialogManager.AlertDialogConfirmButtonClicked -= AlertDialogConfirmButtonClicked;
	}
}
