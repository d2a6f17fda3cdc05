/*
 * Drives the fight screen's heads-up display: every frame Update copies life, stamina, combo and
 * round values from GameConstants and LevelManager into NGUI sliders, labels and warning tweens,
 * and runs the pin count with the referee sprite. Awake publishes the instance in Share and
 * empties combo stamina, OnEnable fills the enemy substitute buttons, and Start sets flags, names,
 * faces and full bars and finds the joystick. StartCountdown schedules StartPin 2 s later, which
 * sets countPinTime for Update and schedules StopCountdown 3 s after that. The energy and stamina
 * purchase panels pause the game with Time.timeScale 0 and slide their widgets with iTween set to
 * ignore timescale; buying or continuing sets timescale back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HUDMenu : MonoBehaviour
{
	public UISlider enemyLifeBar;
	public UISlider playerLifeBar;
	public UISlider enemySBar;
	public UISlider playerSBar;

	public UISlider playerComboBar;
	public UISprite playerComboCircle;

	public UILabel playerComboRemaining;

	/// <summary>
	/// Static copies of GameConstants values refreshed in Update; updateFightersLife reads eLife
	/// and pLife to set the life bars.
	/// </summary>
	public static float eLife, pLife, eStamina, pStamina;

	public UILabel RoundTime;
	public UILabel enemyNameLabel;
	public UILabel playerNameLabel;

    public UILabel roundNumberHUDLabel;

	public UILabel totalCoinsLabel;

	public UISprite enemyFlag;
	public UISprite userFlag;

	public UISprite ownFace1;
	public UISprite ownFace2;
	public UISprite oppFace1;
	public UISprite oppFace2;

	public UISprite referee;
	
	private int totalTime = 4;

	/// <summary>
	/// Last whole-second pin count (ceiling of countTime), compared each frame so the referee
	/// sprite changes once per count rather than every frame.
	/// </summary>
	private int lastCount;

	private GameObject joystick;

	public GameObject weaponArrow;
	public GameObject playerHeart;
	public GameObject energyGainBtn;
	public GameObject staminaGainBtn;

	public GameObject totalCoinsWidget;

	public GameObject roundUpLabel;

	public GameObject[] ComboStamina;

	/// <summary>
	/// Set in Awake, so the most recent HUDMenu to wake is the one other scripts reach.
	/// </summary>
	public static HUDMenu Share;

	public GameObject energyWidget, staminaWidget, continueButtonWidget;
	public bool countPinTime;
	public UILabel pinCounter;
	/// <summary>
	/// Seconds counted while countPinTime is true; Update sets it back to 0 whenever the flag is
	/// false, so each pin counts from 1 again.
	/// </summary>
	private float countTime;

    public GameObject enemySubstituteButton;
    public GameObject[] enemySubButtons;

	/// <summary>
	/// Never cleared, so the bell sound plays at most once per HUDMenu instance however often
	/// StopCountdown runs.
	/// </summary>
	private bool called; // If the bell already launched

	void Start ()
	{
		// Purchase panels and the weapon arrow start hidden; bars start full because a value of 1
		// stands for 100 units once Update divides by 100.
		totalCoinsWidget.SetActive (false);
		continueButtonWidget.SetActive (false);
		weaponArrow.SetActive (false);

		enemyFlag.spriteName = ControllerScript.getTeamNameInt (ControllerScript.team2);
		userFlag.spriteName = ControllerScript.getTeamNameInt (ControllerScript.team1);

		playerNameLabel.text = GameConstants.getPlayerName ();

		ownFace1.spriteName = "w_" + GameConstants.GetSelectedPlayer(0);
		// The enemy face sprite takes the selected enemy value plus one, while the own face uses
		// the selected player value unchanged.
		oppFace1.spriteName = "w_" + (GameConstants.GetSelectedEnemy(0) + 1);


		enemyNameLabel.text = (ControllerScript.getPlayerNameInt (ControllerScript.team2));

		this.enemyLifeBar.value = 1f;
		this.playerLifeBar.value = 1f;
		this.enemySBar.value = 1f;
		this.playerSBar.value = 1f;

		// HideJoystick, ShowJoystick and StartCountdown use this reference; if no object carries
		// the tag it stays null and those calls throw.
		this.joystick = GameObject.FindGameObjectWithTag ("Joystick");
	}

	void Awake ()
	{
		HUDMenu.Share = this;
		// Combo stamina starts at zero each time a HUD wakes, so the combo bar refills from empty
		// in every fight scene.
		GameConstants.playerComboStamina = 0f;
	}


    void OnEnable() {

        // Unity runs OnEnable after Awake and before Start, and again each time the object is
        // re-enabled, so the substitute buttons are refreshed on every enable.
        InitialiseEnemySubs();

		// With fewer than two players there is nobody to swap in, so the substitute button is
		// hidden.
		if (GameConstants.TotalPlayers < 2)
		{
			enemySubstituteButton.SetActive(false);
		}
	}

	
	void Update ()
	{
        // Sudden death has no round limit, so only the round number shows; otherwise round 3 of 5
        // reads "3 /5".
        if (GameConstants.mode == GameConstants.GameMode.SUDDEN_DEATH)
        {
            roundNumberHUDLabel.text = "" + LevelManager.instance.currentRound;
        }
        else
        {
            roundNumberHUDLabel.text = "" + LevelManager.instance.currentRound + " /" + LevelManager.roundsPerGame;
        }

		playerComboRemaining.text = "" + GameConstants.SelectedCombos.Count;

		RoundTime.text = string.Empty + LevelManager.instance.currentSecond;

		// While currentSecond is 0 the warning tweens keep whatever state they last had.
		if (LevelManager.instance.currentSecond != 0) {

            this.RoundTime.GetComponent<TweenScale>().enabled = (LevelManager.instance.currentSecond < 10);

            // The thresholds here (stamina under 50, life under 30) match the ones the gain
            // buttons check before opening their purchase panels.
            if (GameConstants.playerStamina < 50f)
			{
				playerHeart.GetComponent<TweenScale>().enabled = true;
				staminaGainBtn.GetComponent<TweenColor>().enabled = true;
				this.staminaGainBtn.GetComponent<TweenColor>().Play ();
			}
			else
			{
				playerHeart.GetComponent<TweenScale>().enabled = false;
				staminaGainBtn.GetComponent<TweenColor>().ResetToBeginning();
				this.staminaGainBtn.GetComponent<TweenColor>().enabled = false;
			}

			if (GameConstants.playerLife < 30f)
			{
				this.energyGainBtn.GetComponent<TweenColor>().enabled = true;
			}
			else
			{
				this.energyGainBtn.GetComponent<TweenColor>().ResetToBeginning();
				this.energyGainBtn.GetComponent<TweenColor>().enabled = false;
			}
		}

		// GameConstants holds life and stamina on a 0–100 scale; dividing by 100 gives the slider
		// fraction, so stamina 75 shows as 0.75.
		eLife = GameConstants.enemyLife;
		pLife = GameConstants.playerLife;
		eStamina = GameConstants.enemyStamina;
		this.enemySBar.value = eStamina / 100f;
		pStamina = GameConstants.playerStamina;
		this.playerSBar.value = pStamina / 100f;



		playerComboCircle.fillAmount = GameConstants.playerComboStamina;
		this.playerComboBar.value = GameConstants.playerComboStamina;
		// Combo stamina grows 0.004 per rendered frame until the bar reads 1; from empty that is
		// about 250 frames, roughly four seconds at 60 fps.
		if (this.playerComboBar.value != 1) {
			// While paused, Update stops here, so the weapon arrow and the pin counter below are
			// not updated until timescale resumes.
			if (Time.timeScale == 0) {
				return;
			}
			GameConstants.playerComboStamina += 0.004f;
			this.playerComboBar.value = GameConstants.playerComboStamina;
			playerComboCircle.fillAmount = GameConstants.playerComboStamina;
		}

		// Life bars are not set directly in Update; updateFightersLife sets them on a 0.5 s
		// repeating schedule from InvokeRepeating.
		InvokeRepeating ("updateFightersLife", 0.5f, 0.5f);

		if (GameConstants.canAttackWithWeapon) {
			this.weaponArrow.SetActive (true);
		}
		else {
			this.weaponArrow.SetActive (false);
		}

		// Pin count trace: at countTime 0.1 the ceiling is 1, so the sprite becomes Referee_2 and
		// reverts to Referee_1 after 0.2 s; counts 1 and 2 revert, count 3 stays on Referee_2. The
		// label shows 1, 2, 3 while countTime is under 4, and StopCountdown ends the count after 3
		// s.
		if (this.countPinTime) {
			this.pinCounter.gameObject.SetActive (true);
			this.countTime += Time.deltaTime;
			this.referee.gameObject.SetActive (true);

			if (lastCount != Mathf.CeilToInt (this.countTime)) {
				this.lastCount = Mathf.CeilToInt (this.countTime);
				this.referee.spriteName = "Referee_2";

				if (this.lastCount < 3) {
					Invoke ("changeRefereeSprite", 0.2f);
				}
			}

			if (this.countTime < 4) {
				this.pinCounter.text = "" + Mathf.CeilToInt (this.countTime);
			}
		} else {
			this.pinCounter.gameObject.SetActive (false);
		this.countTime = 0f;
		}
	}

	private void changeRefereeSprite () {
		this.referee.spriteName = "Referee_1";
	}

	/// <summary>
	/// Prepares the pin: enables camera tweening when a CameraScript is on the main camera, flags
	/// LevelManager, shows the referee and hides the action buttons and joystick, which this method
	/// does not show again.
	/// </summary>
	public void StartCountdown ()
	{
		if (Camera.main.GetComponent<CameraScript> ()) {
			Camera.main.GetComponent<CameraScript> ().enableTweenerOnTargets ();
		}
		LevelManager.instance.shouldPlayPinAnimation = true;
		LevelManager.instance.stopReferee = true;
		Invoke ("StartPin", 2f);
		this.referee.gameObject.SetActive (true);
		ActionSwipeListener.instance.ActionButtons.SetActive (false);
		this.joystick.SetActive (false);
	}

	/// <summary>
	/// Starting the count 2 s after StartCountdown and stopping it 3 s later gives Update exactly
	/// the counts 1 to 3.
	/// </summary>
	private void StartPin () {
		this.countPinTime = true;
		SoundEffectManager.instance.playPinSoundClip();
		Invoke ("StopCountdown",  3f);
	}

	/// <summary>
	/// Public, so another caller can end the count early; it only clears the flag and rings the
	/// bell once.
	/// </summary>
	public void StopCountdown ()
	{
		if (!this.called) {
			SoundEffectManager.instance.playBellSoundClip();
			this.called = true;
		}
		this.countPinTime = false;
	}

	public void HideJoystick ()
	{
		this.joystick.SetActive (false);
	}

	public void ShowJoystick ()
	{
		this.joystick.SetActive (true);
	}

	private void updateFightersLife ()
	{
		this.enemyLifeBar.value = eLife / 100f;
		this.playerLifeBar.value = pLife / 100f;
	}

	/// <summary>
	/// Grows the label to full size over 0.7 s, then iTween's oncomplete calls hideTimesUpLabel,
	/// which deactivates it and queues a scale back to 0 after 0.5 s so the next call grows it from
	/// nothing.
	/// </summary>
	public void playTimesUpAnimation () {
		this.roundUpLabel.SetActive (true);
		iTween.ScaleTo(this.roundUpLabel.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "Time", 0.7f, "oncompletetarget", gameObject, "oncomplete", "hideTimesUpLabel"));
	}

	public void hideTimesUpLabel () {
		this.roundUpLabel.SetActive (false);
		iTween.ScaleTo(this.roundUpLabel.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "Time", 0.1f, "delay", 0.5f));
	}

	/// <summary>
	/// Opens the combo selection menu on top of the fight and pauses the game with timescale 0.
	/// </summary>
	public void ComboSelectionMenu ()
	{
		Instantiate (PrefabsContainer.instance.ComboSelectionMenu);
		MenuManager.state = MenuManager.MenuState.COMBO_SELECTION;
        MenuManager.subState = MenuManager.SubMenuState.GAME;
		Time.timeScale = 0f;
	}

    /// <summary>
    /// enemySubButtons needs at least TotalPlayers entries; child 0 of each button holds the face
    /// sprite and child 1 holds the health fill on a 0–1 scale.
    /// </summary>
    private void InitialiseEnemySubs() {


        for (int i = 0; i < GameConstants.TotalPlayers; i++)
        {
            enemySubButtons[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = "w_" + (GameConstants.GetSelectedEnemy(i) + 1);
            enemySubButtons[i].transform.GetChild(1).GetComponent<UISprite>().fillAmount = GameConstants.Enemies_Life[i] / 100f;  // Enemy Health
        }
    }

    /// <summary>
    /// Enemy_SelectedSubstitute and Enemy_CurrentActive are 1-based. With active 1 and substitute
    /// 2, button 1 shows enemy 0's face and health while the main opponent face shows enemy 1.
    /// </summary>
    public void UpdateEnemySubs()
    {
        enemySubButtons[GameConstants.Enemy_SelectedSubstitute - 1].transform.GetChild(0).GetComponent<UISprite>().spriteName = "w_" + (GameConstants.GetSelectedEnemy(GameConstants.Enemy_CurrentActive - 1) + 1);
        enemySubButtons[GameConstants.Enemy_SelectedSubstitute - 1].transform.GetChild(1).GetComponent<UISprite>().fillAmount = GameConstants.Enemies_Life[GameConstants.Enemy_CurrentActive - 1] / 100f;  // Enemy Health
		oppFace1.spriteName = "w_" + (GameConstants.GetSelectedEnemy(GameConstants.Enemy_SelectedSubstitute - 1) + 1);
    }

	/// <summary>
	/// Adds 5 life with no upper clamp here; staminaButton below subtracts 5 stamina with no lower
	/// clamp.
	/// </summary>
	public void energyButton () {
		GameConstants.playerLife += 5f;
	}
	
	public void staminaButton () {
		GameConstants.playerStamina -= 5f;
	}

	/// <summary>
	/// Opens the energy panel only while unpaused and with life under 30. It shows the coin total,
	/// hides the stamina button and pauses the game; ignoretimescale lets the slide to the local
	/// origin play during the pause.
	/// </summary>
	public void energyGainButtonClicked () {
		if (Time.timeScale != 0 && GameConstants.playerLife < 30f) {
			this.totalCoinsWidget.SetActive (true);
			totalCoinsLabel.text = "" + GameConstants.getCoins();
			this.continueButtonWidget.SetActive (true);
			this.staminaGainBtn.SetActive (false);
			Time.timeScale = 0f;
			iTween.MoveTo(this.energyWidget, iTween.Hash("x", 0, "y", 0, "z", 0, "Time", 1f, "ignoretimescale", true , "isLocal", true, "EaseType", "easeOutBounce"));
		}
	}

	/// <summary>
	/// On success, coins are deducted, the canGetEnergy flag is set, the panel slides back out to x
	/// 151 and the game resumes. Otherwise the insufficient-coins dialog gets the shortfall (for
	/// example, a cost of 50 with 20 coins gives 30) and the game stays paused.
	/// </summary>
	public void energyBuyButton () {
		if (GameConstants.getCoins() >= GameConstants.neededCoinsToBuyEnergy) {
			GameConstants.updateCoins(GameConstants.getCoins() - GameConstants.neededCoinsToBuyEnergy);
			GameConstants.canGetEnergy = true;
			this.continueButtonWidget.SetActive (false);
			iTween.MoveTo(this.energyWidget, iTween.Hash("x", 151, "y", 0, "z", 0, "delay", 0.01f, "Time", 1f, "ignoretimescale", true , "isLocal", true, "EaseType", "easeOutBounce"));
			Time.timeScale = 1f;
			this.staminaGainBtn.SetActive (true);
			this.totalCoinsWidget.SetActive (false);
			this.totalCoinsLabel.text = "" + GameConstants.getCoins();
		}
		else {
			InsufficientAmountDialogListener.descriptionText = "InSufficient Coins";
			GameConstants.neededCoins = GameConstants.neededCoinsToBuyEnergy - GameConstants.getCoins();
			Instantiate (PrefabsContainer.instance.InsufficientAmountDialogue);
		}
	}

	/// <summary>
	/// Same panel flow as energy but with a stamina threshold of 50; it leaves the stamina button
	/// visible and logs the stamina value first.
	/// </summary>
	public void staminaGainButtonClicked () {
		print ("Stamina b4: " + GameConstants.playerStamina);
		if (Time.timeScale != 0 && GameConstants.playerStamina < 50f) {
			this.totalCoinsWidget.SetActive (true);
			totalCoinsLabel.text = "" + GameConstants.getCoins();
			this.continueButtonWidget.SetActive (true);
			Time.timeScale = 0f;
			iTween.MoveTo(this.staminaWidget, iTween.Hash("x", 0, "y", 0, "z", 0, "Time", 1f, "ignoretimescale", true , "isLocal", true, "EaseType", "easeOutBounce"));
		}
	}

	/// <summary>
	/// Mirrors energyBuyButton for stamina, but never touches staminaGainBtn, because opening this
	/// panel did not hide it.
	/// </summary>
	public void staminaBuyButton () {
		if (GameConstants.getCoins() >= GameConstants.neededCoinsToBuyStamina) {
			GameConstants.updateCoins (GameConstants.getCoins() - GameConstants.neededCoinsToBuyStamina);
			GameConstants.canGetStamina = true;
			this.continueButtonWidget.SetActive (false);
			iTween.MoveTo(this.staminaWidget, iTween.Hash("x", 151, "y", 0, "z", 0, "delay", 0.01f, "Time", 1f, "ignoretimescale", true , "isLocal", true, "EaseType", "easeOutBounce"));
			Time.timeScale = 1f;
			this.totalCoinsWidget.SetActive (false);
			this.totalCoinsLabel.text = "" + GameConstants.getCoins();
		}
		else {
			InsufficientAmountDialogListener.descriptionText = "InSufficient Coins";
			GameConstants.neededCoins = GameConstants.neededCoinsToBuyStamina - GameConstants.getCoins();
			Instantiate (PrefabsContainer.instance.InsufficientAmountDialogue);
		}
	}

	public void updateCoins () {
		totalCoinsLabel.text = "" + GameConstants.getCoins();
	}

	/// <summary>
	/// Closes whichever panel is open by sliding both widgets out to x 151, resumes the game and
	/// shows the stamina button again.
	/// </summary>
	public void continueButton () {

		this.totalCoinsWidget.SetActive (false);
		this.totalCoinsLabel.text = "" + GameConstants.getCoins();
		Time.timeScale = 1f;
		iTween.MoveTo(this.staminaWidget, iTween.Hash("x", 151, "y", 0, "z", 0, "delay", 0.01f, "Time", 1f, "ignoretimescale", true , "isLocal", true, "EaseType", "easeOutBounce"));
		iTween.MoveTo(this.energyWidget, iTween.Hash("x", 151, "y", 0, "z", 0, "delay", 0.01f, "Time", 1f, "ignoretimescale", true , "isLocal", true, "EaseType", "easeOutBounce"));
		this.continueButtonWidget.SetActive (false);
		this.staminaGainBtn.SetActive (true);
	}

}
