/*
 * On Start it activates one entry of Players, chosen by the saved "SelectedPlayer" value (1-based,
 * default 1), and deactivates the rest. In the main menu a locked choice falls back to player 1;
 * in any other menu state the saved value is used as it is.
 */
using UnityEngine;

public class SetupMyPlayerScript : MonoBehaviour
{

	GameObject PlayerHead;
	GameObject childPrefab;
	string beard, moustache;
	string hair;
	GameObject LeftHand, RightHand;
	string leftGloves, rightGloves;
	public static int beardNo;
	public static int moustacheNo;
	public static int hairNo;
	public static int gloveNo;
	public static int skinNo;
	
	public static int tattooNo;
	public static int shortNo;
	public static int shoesNo;
	public static int shirtNo;
	public Material OwnPlayerGlovesMaterial;
	public Material OwnPlayerBodyMaterial;
	public Material OwnPlayerTattooMaterial;

	public Material OwnPlayerShortsMaterial;
	public Material OwnPlayerShoesMaterial;
	public Material OwnPlayerShirtMaterial;
	public GameObject[] Players;

	public Avatar[] PlayersAvatar; // 0 for Player1, 1 for Player2, 2 for Player3
	
	private int selectedPlayer;

	void Start ()
	{
		selectedPlayer = PlayerPrefs.GetInt ("SelectedPlayer", 1);

		if (MenuManager.state == MenuManager.MenuState.MAIN_MENU) {
			if ((GameConstants.IsPlayerUnlocked (selectedPlayer)))
				SelectPlayer ();
			else {
				selectedPlayer = 1;
				SelectPlayer ();
			}
		}
		else {
			selectedPlayer = PlayerPrefs.GetInt ("SelectedPlayer", 1);
			SelectPlayer ();
		}
	}

	/// <summary>
	/// Player n maps to Players[n - 1], so a saved 2 activates Players[1]; a value outside the
	/// array's range leaves every entry inactive.
	/// </summary>
	void SelectPlayer () {
		for(int i=0; i<Players.Length; i++)
		{
			if (i == selectedPlayer - 1) 
			{
				Players[i].gameObject.SetActive(true);
			}
			else
			{
				Players[i].gameObject.SetActive(false);
			}
		}
	}

	void Update ()
	{
		// For Versus Menu
		if (this.gameObject.name.Equals ("Player_Menu")) {
			this.gameObject.transform.position = new Vector3 (0f, -0.22f, 0f);
		}
	}
}
