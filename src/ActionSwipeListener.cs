/*
 * Turns on-screen taps, swipes and buttons into player attacks, blocks, combo finishers and
 * fighter substitutions, and gates each attack through a shared state check and cooldown. Update
 * drives the timers: it refills AttackAvailable, counts down timeForNextAttack through
 * Allow_AttackOrNot, arms the substitute buttons, shows or hides the combo button, and fires a
 * combo that was waiting for a sprint to close in. Button handlers first call isAttackAllowed,
 * which claims the attack state, and then choose one of the raw Attack methods; those methods call
 * playerCombat.CallAttack with an index from GameConstants. A substitution runs in order through
 * substitutionPressed, substitutionReleased, switchPlayers and resetSubstitutions, with fixed
 * waits between steps. Most of the shared state lives in static fields of GameConstants,
 * playerCombat and AiScript, which other scripts also read and write.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionSwipeListener : MonoBehaviour
{

	public playerCombat playerCombatScript;
	public playerAnimation playeranimation;
	public playerMovement pm;
	public int clickCount = 0;
	public int totalCombo = 0;
	public Vector3 initialPosition;
	public Vector3 finalPosition;
	public float swipeDistanceY;
	public float swipeDistanceX;
	public bool hasTouched = false;
	public bool leftShield = false;
	public bool rightShield = false;
	public bool isBlocked = false;
	/// <summary>
	/// Counts down in Update while AttackAvailable is false. isAttackAllowed resets it to 0, so the
	/// next frame drives it below zero and frees the attack again, which gives a lockout of about
	/// one frame.
	/// </summary>
	private float spanAttackTime = 0;
	private bool AttackAvailable = false;
	private float blockTime = 0;


	/// <summary>
	/// Distance from enemy to player, refreshed in Update whenever both objects are set.
	/// </summary>
	private float playerEnemyGap;
	public GameObject[] players;
	public GameObject enemy;
	public GameObject player;
	public GameObject primaryPlayer;
	public GameObject comboButton;
    public GameObject defendButton;
    public GameObject substituteButton;
    public bool isSubstitutionTriggered = false;
    public GameObject[] substituteButtons;
    public UISprite[] subAvatar;
    public UISprite[] subProgress;

    /// <summary>
    /// True while the substitute buttons are enabled. While it is false, Update counts subTiming
    /// down.
    /// </summary>
    bool isSubActive = false;
    /// <summary>
    /// Seconds that must pass, with the player away from the substitute spot, before EnableAllSubs
    /// runs. It is set back to 10 after each enable.
    /// </summary>
    float subTiming = 10f;

    /// <summary>
    /// Combo numbers still on offer. playComboAnimation makes this field refer to
    /// GameConstants.SelectedCombos before it spends a combo.
    /// </summary>
    public List<int> SelectedCombos = new List<int>();

    /// <summary>
    /// Filled from GameConstants.Combos in Start. Its length sets maxComboNumber, the exclusive
    /// upper bound used when a tutorial combo is picked at random.
    /// </summary>
    public string[] Combos;
    private int totalCombos;
    public int comboNumber;
    public int minComboNumber;
    public int maxComboNumber;
    public bool isComboButtonActive= false;
    public bool playingCombo = false;
    public GameObject ActionSwipeButtons;
    public GameObject ActionButtons;

    /// <summary>
    /// Cooldown in seconds. Each attack that lands sets it to attackRatio, and Allow_AttackOrNot
    /// keeps canAttack false until it reaches zero.
    /// </summary>
    public float timeForNextAttack = 0;
    public float attackRatio = 0;
    public bool canAttack;


    /// <summary>
    /// Remaining uses for each combo number. DecrementCombo lowers the counts and SaveDataToJson
    /// writes them back into GameConstants.
    /// </summary>
    public List<ComboData> MyCombosData = new List<ComboData>();

    private GameObject joystick;

    /// <summary>
    /// Set by AttackCombo when a sprint starts from more than 2.1 units away. Update clears it once
    /// pm.distanceFromEnemy falls below distanceTillSprint.
    /// </summary>
    private bool Far = false;
    /// <summary>
    /// Marks a combo waiting for the sprint to end. Update plays it once Far is false and the enemy
    /// is neither in impact nor in its own combo.
    /// </summary>
    private bool calledCombo = false;

    /// <summary>
    /// Holds the first instance that wakes. Any later copy leaves it unchanged.
    /// </summary>
    public static ActionSwipeListener instance;
    public int punchesButtonPressed;
    public int jabButtonPressed;
    public int kickButtonPressed;
    public int cutPunchButtonPressed;

    /// <summary>
    /// While a MainPlayer object exists, Update fetches the player and enemy references again every
    /// frame until checkTime adds up to more than 3 seconds. After that, check stops the refresh.
    /// </summary>
    private bool check;
    private float checkTime;
    /// <summary>
    /// Set in AttackCombo and read later by playComboAnimation. Values below 20 select the simple
    /// distance table, 20 to 29 the combo table, and 30 or more the get-up table.
    /// </summary>
    private int attackType;
    /// <summary>
    /// testCombo, TestCombo and isGetUpTest let AttackComboOf play a fixed combo instead of a
    /// random one. isGetUpTest picks the get-up table over the combo table.
    /// </summary>
    public int testCombo;
    public bool TestCombo;
    public bool isGetUpTest;

    void Awake()
    {
        if (instance == null)
        instance = this;
    }
    /// <summary>
    /// Start this instance.
    /// </summary>
    /// 
    IEnumerator Start()
	{	
		// Random.Range with int bounds excludes the upper bound, so with 8 combos maxComboNumber
		// is 8 and a tutorial combo number falls between 0 and 7.
		Combos=new string[GameConstants.Combos.Length];

        for (int i = 0; i < GameConstants.Combos.Length; i++)
        {
            Combos[i] = GameConstants.Combos[i];
        }
        
        totalCombos =Combos.Length;
        minComboNumber = 0;
        maxComboNumber = totalCombos;

        attackRatio = GameConstants.playerAttackRatio;

        // Outside the tutorial, substitutes start disabled until Update's timer enables them.
        if (GameConstants.mode != GameConstants.GameMode.TUTORIAL)
        {
            DisableAllSubs();
        }
        // Everything below runs only after this 0.1 second wait, so
        // LevelManager.instance.currentPlayer and the tagged objects must exist by then.
        yield return new WaitForSeconds(0.1f);
        comboButton.SetActive (false);
		players = GameObject.FindGameObjectsWithTag ("MyPlayer");
		enemy = GameObject.FindGameObjectWithTag ("OponentTeam");
        playerCombatScript = LevelManager.instance.currentPlayer.GetComponent<playerCombat> ();
        playeranimation = LevelManager.instance.currentPlayer.GetComponent<playerAnimation>();
        pm= LevelManager.instance.currentPlayer.GetComponent<playerMovement>();
        // Points the enemy AI at whichever fighter LevelManager reports as current.
        enemy.GetComponent<AiScript> ().player =LevelManager.instance.currentPlayer;
		joystick = GameObject.FindGameObjectWithTag ("Joystick");
		player = players [0];
		if (GameConstants.mode == GameConstants.GameMode.TUTORIAL){
            comboNumber = UnityEngine.Random.Range (minComboNumber, maxComboNumber);
		}
        if (GameConstants.mode != GameConstants.GameMode.TUTORIAL)
        {
            // Both branches hide the swipe buttons. Only outside the tutorial are the tap
            // ActionButtons shown.
            ActionSwipeButtons.SetActive(false);
            ActionButtons.SetActive(true);
        } else {
			ActionSwipeButtons.SetActive(false);
		}
        InitialiseSubButtons();
    }

    void OnEnable()
    {
        InitialiseSubButtons();
        // With fewer than two fighters there is no one to swap in, so the substitute button is
        // hidden each time this component is enabled.
        if (GameConstants.TotalPlayers < 2)
        {
            substituteButton.SetActive(false);
        }
    }
    /// <summary>
    /// Returns true only when the enemy AI and the player are both idle, the cooldown is over and
    /// AttackAvailable is set. On true it has already switched the player to the attack state and
    /// used up AttackAvailable, so the caller must go on to attack. Any other call that frame
    /// returns false.
    /// </summary>
    bool isAttackAllowed()
    {
        if (AiScript.currentState != AIState.idle || playerCombat.currentState != playerCombat.myPlayerState.idle || !canAttack)
        {
            return false;
        }
        if (AttackAvailable)
        {
            playerCombat.currentState = playerCombat.myPlayerState.attack;
            AttackAvailable = false;
            spanAttackTime = 0;
            return true;
        }
        return false;
    }
    void InitialiseSubButtons()
    {
        // Starts at index 1, so slot 0 is never filled here. A stored life of 75 gives a fill of
        // 0.75.
        for (int i = 1; i < GameConstants.TotalPlayers; i++)
        {
            subAvatar[i].spriteName = "w_" + GameConstants.GetSelectedPlayer(i);
            subProgress[i].fillAmount = GameConstants.Players_Life[i] / 100f;
        }
    }
    /// <summary>
    /// Turns off the first TotalPlayers children of substituteButton. Clearing isSubActive restarts
    /// Update's countdown toward EnableAllSubs.
    /// </summary>
    public void DisableAllSubs()
    {
        for (int i = 0; i < GameConstants.TotalPlayers; i++)
        {
            substituteButton.transform.GetChild(i).GetComponent<UIButton>().isEnabled = false;
        }
        isSubActive = false;
    }

    public void EnableAllSubs()
    {
        for (int i = 0; i < GameConstants.TotalPlayers; i++)
        {
            substituteButton.transform.GetChild(i).GetComponent<UIButton>().isEnabled = true;
        }
        isSubActive = true;
    }
    /// <summary>
    /// Relabels the pressed button as the fighter who is leaving. Its name becomes that fighter's
    /// 1-based number, so a later Substitute call on it parses back to that fighter, and its fill
    /// shows the life just stored for him.
    /// </summary>
    void ManageSubButton(GameObject btn)
    {
        btn.name = "" + GameConstants.CurrentActivePlayer;
        btn.transform.GetChild(0).GetComponent<UISprite>().spriteName = "w_" + GameConstants.GetSelectedPlayer(GameConstants.CurrentActivePlayer-1);
        btn.transform.GetChild(1).GetComponent<UISprite>().fillAmount = GameConstants.Players_Life[GameConstants.CurrentActivePlayer - 1]/100f;
        //its for the face that will be displayed when we switch in player's life bar
        HUDMenu.Share.ownFace1.spriteName = "w_" + GameConstants.GetSelectedPlayer(GameConstants.SelectedSubstitute - 1);

    }
    /// <summary>
    /// The button from the latest Substitute call. switchPlayers relabels it.
    /// </summary>
    GameObject subButtonPressed;
    /// <summary>
    /// The button's name must be the 1-based fighter number, because int.Parse throws on anything
    /// else. SelectedSubstitute is stored before substitutionPressed checks isAttackAllowed, so it
    /// changes even when the press is refused.
    /// </summary>
    public void Substitute(GameObject subButton)
    {
        
        int subNo = int.Parse(subButton.name);
        GameConstants.SelectedSubstitute = subNo;
        substitutionPressed();
        subButtonPressed = subButton;
    }
    /// <summary>
    /// Claims the attack slot through isAttackAllowed and then moves the player into the substitute
    /// state. substitutionReleased checks for that state before it starts the swap.
    /// </summary>
    public void substitutionPressed() {
        if (!isAttackAllowed()){
            return;
        }
        
        playerCombat.currentState = playerCombat.myPlayerState.substitute;
        if (GameConstants.mode == GameConstants.GameMode.TUTORIAL) {
            SendMessage ("SwitchPerformed");
        }
		if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
		{
            GameConstants.inTutotialSubstitute = true;
            ChairController._instance.colliderThis.enabled = false;
            ChairController._instance.colliderThis.enabled = true;
        }
		else
		{
            HUDMenu.Share.HideJoystick();
            ActionButtons.SetActive(false);
            // Keeps Update from showing the combo button until resetSubstitutions clears the flag.
            isSubstitutionTriggered = true;
            ChairController._instance.colliderThis.enabled = false;
            DisableAllSubs();
            ChairController._instance.colliderThis.enabled = true;
            LevelManager.instance.Deactivate_PickupItems();
        }
        // The enemy weapon collider stays off from the press until switchPlayers enables it again.
        AiWeaponController._instance.DisableCollider();
    }
    /// <summary>
    /// Refuses to start the swap while a combo, an impact, a punch, a get-up or a weapon attack is
    /// under way on either side. The player stays in the substitute state, so a later release can
    /// still begin the swap.
    /// </summary>
    public void substitutionReleased(){
		if (GameConstants.ComboCheck || (AiAnimation.Share && AiAnimation.Share.isPlayingImpactAnimation ())
			|| GameConstants.EnemyComboStatus||playeranimation.gettingUp || (AiAnimation.Share && AiAnimation.Share.isPlayingPunchAnimation()) ||
			GameConstants.enemyCalledTheAttack || GameConstants.enemyCanAttackWithWeapon || GameConstants.enemyAttackingWithWeapon ||
			GameConstants.attackingWithWeapon){
			return;
		}
        if (playerCombat.currentState == playerCombat.myPlayerState.substitute)
            StartCoroutine(switchPlayers());
    }
    /// <summary>
    /// The leaving fighter walks out under the ringEntry animation. After 3 seconds the incoming
    /// fighter's life is loaded and only that fighter's object stays active, and then it is placed
    /// at subPositioner. resetSubstitutions or the tutorial Invokes finish the swap, and the
    /// character controller stays off until they run.
    /// </summary>
    public IEnumerator switchPlayers(){
        // The fighter who leaves keeps his life for his return and his button.
        GameConstants.Players_Life[GameConstants.CurrentActivePlayer - 1] = GameConstants.playerLife;
        if (GameConstants.mode != GameConstants.GameMode.TUTORIAL)
        {
            ManageSubButton(subButtonPressed);
        }
        AiWeaponController._instance.EnableCollider();
        playerMovement._instance.controller.enabled = false;
        GameConstants.isSubsituted = true;
        LevelManager.instance.substitute = true;
        SubstitutePlayerManager.instance.SetPositionForSub();
        LevelManager.instance.currentPlayer.transform.LookAt(SubstitutePlayerManager.instance.subPositioner.transform);

        playerAnimation.Share.animator.SetBool("ringEntry", true);

        // Gives the exit animation 3 seconds before the fighters are exchanged.
        yield return new WaitForSeconds (3f);
		// SelectedSubstitute is 1-based, so substitute 2 reads Players_Life[1].
		GameConstants.playerLife= GameConstants.Players_Life[GameConstants.SelectedSubstitute-1];
        playerAnimation.Share.reEnter = true;
        LevelManager.instance.substitute = true;
        // An exception anywhere in the exchange is only logged. The coroutine then still goes on
        // to the reset step below.
        try
        {
            GameObject priPlayerToDisable = LevelManager.instance.priPlayer;

            // Only the object at index SelectedSubstitute-1 stays active. With 3 fighters and
            // substitute 2, index 1 is shown and indices 0 and 2 are hidden.
            for (int i = 0; i < GameConstants.TotalPlayers; i++)
            {
                if(i== GameConstants.SelectedSubstitute - 1)
                {
                    LevelManager.instance.Players[i].gameObject.SetActive(true);
                }
                else
                {
                    LevelManager.instance.Players[i].gameObject.SetActive(false);
                    
                }
            }
            playerAnimation.Share.AssignAvatar();
            SubstitutePlayerManager.instance.SubstitutePlayer();
           
            LevelManager.instance.currentPlayer.transform.localPosition = SubstitutePlayerManager.instance.subPositioner.transform.localPosition;
            LevelManager.instance.currentPlayer.transform.eulerAngles = SubstitutePlayerManager.instance.subPositioner.transform.eulerAngles;
			playerMovement.canMove = false;
			if (GameObject.FindGameObjectWithTag("PlayerCollider"))
				GameObject.FindGameObjectWithTag("PlayerCollider").GetComponent<ChairController>().setHandsForChair();
            GameObject.FindGameObjectWithTag("MovementFocus").GetComponent<MovementCameraFocus>().setPlayerCamera();
			
            GameConstants.isSubsituted = true;
            playerAnimation.Share.animator.SetBool("ringEntry", true);
        }
        catch (System.Exception e)
        {
            Debug.Log("-------Exception:" + e);
        }

        // Outside the tutorial, resetSubstitutions finishes the swap. In the tutorial,
        // ChangePosition runs after 3 seconds and an entry combo after 3.5 seconds, and
        // AttackCombo accepts the call because the player is still in the substitute state.
        if (GameConstants.mode != GameConstants.GameMode.TUTORIAL)
        {
            StartCoroutine(resetSubstitutions());
        }
        else
        {
            SubstitutePlayerManager.instance.SetPositionForIncoming();
            Invoke("ChangePosition",3f);
    
            Invoke("AttackCombo", 3.5f);
        }

       



    }

    /// <summary>
    /// Places the incoming fighter on subPositioner and turns the controller back on, which ends
    /// the tutorial swap.
    /// </summary>
    void ChangePosition()
    {
        LevelManager.instance.currentPlayer.transform.localPosition = SubstitutePlayerManager.instance.subPositioner.transform.localPosition;
        LevelManager.instance.currentPlayer.transform.eulerAngles = SubstitutePlayerManager.instance.subPositioner.transform.eulerAngles;
        playerMovement._instance.controller.enabled = true;
    }
    /// <summary>
    /// Time line from its start: at 0 seconds the incoming spot is set; at 3 seconds the fighter is
    /// placed and the controller re-enabled; at 4 seconds the joystick returns and an entry combo
    /// or idle follows; at 6 seconds the buttons, the wall layer and the pickups come back.
    /// </summary>
    public IEnumerator resetSubstitutions(){
        SubstitutePlayerManager.instance.SetPositionForIncoming();
        yield return new WaitForSeconds(3f);
        // CurrentActivePlayer changes only here, so ManageSubButton, which ran earlier, still saw
        // the leaving fighter.
        GameConstants.CurrentActivePlayer = GameConstants.SelectedSubstitute;
        
        LevelManager.instance.currentPlayer.transform.localPosition = SubstitutePlayerManager.instance.subPositioner.transform.localPosition;
        LevelManager.instance.currentPlayer.transform.eulerAngles = SubstitutePlayerManager.instance.subPositioner.transform.eulerAngles;
        playerMovement._instance.controller.enabled = true;
        LevelManager.instance.substitute = false;
        yield return new WaitForSeconds(1f);
        HUDMenu.Share.ShowJoystick();
		// The entry combo needs enemy life above 11 and at least one selected combo. AttackCombo
		// accepts it because the state is still substitute. Otherwise the state goes back to idle
		// so that attacks can resume.
		if (GameConstants.enemyLife>11 && GameConstants.SelectedCombos.Count>0)
			AttackCombo();
		else
			playerCombat.currentState = playerCombat.myPlayerState.idle;
        
        yield return new WaitForSeconds(2f);
        ActionButtons.SetActive(true);
        isSubstitutionTriggered = false;
        GameObject.FindGameObjectWithTag("wall").gameObject.layer = LayerMask.NameToLayer("Default");
        LevelManager.instance.Activate_PickupItems();
    }
    void Update(){
        
    
        // isAttackAllowed leaves spanAttackTime at 0, so one subtraction here makes it negative
        // and frees the attack again.
        if (!AttackAvailable)
        {
            spanAttackTime -= Time.deltaTime;
            if (spanAttackTime <= 0)
            {
                AttackAvailable = true;
            }
        }

        if (GameConstants.mode != GameConstants.GameMode.TUTORIAL)
        {
            // The countdown runs only while the player is more than 5 units from the substitute
            // spot and the buttons are off. It is not reset when the player comes closer, so 6
            // seconds away, then a visit nearby, then 4 more seconds away still enables the
            // buttons.
            if (Vector3.Distance(LevelManager.instance.currentPlayer.transform.position, GameObject.FindGameObjectWithTag("SubstitutePlayer").transform.position) > 5f && isSubActive==false)
            {
                subTiming -= Time.deltaTime;
                if (subTiming < 0f)
                {
                    EnableAllSubs();
                    subTiming = 10f;
                }
            }
        }
        if (GameObject.FindGameObjectWithTag ("MainPlayer") && !check) {

			players = GameObject.FindGameObjectsWithTag ("MyPlayer");
			enemy = GameObject.FindGameObjectWithTag ("OponentTeam");
			playerCombatScript = LevelManager.instance.currentPlayer.GetComponent<playerCombat> ();
			playeranimation = LevelManager.instance.currentPlayer.GetComponent<playerAnimation>();
			pm= LevelManager.instance.currentPlayer.GetComponent<playerMovement>();
			enemy.GetComponent<AiScript> ().player = LevelManager.instance.currentPlayer;
			checkTime += Time.deltaTime;
			if(checkTime>3){
				check = true;
				checkTime = 0;
			}
				

		}
        if (GameConstants.mode != GameConstants.GameMode.TUTORIAL)
        {
            // The combo button appears only when enemy life is above 10, the enemy is not
            // breathing, the combo circle is over 0.95 full, no substitution is under way and
            // combos remain. In every other case the button is hidden.
            if (GameConstants.enemyLife > 10 && AiScript.enemyCurrentState != AiScript.enemyState.breathing && HUDMenu.Share.playerComboCircle.fillAmount > 0.95f && GameConstants.isSubsituted == false && isSubstitutionTriggered == false && GameConstants.SelectedCombos.Count>0)
            {
                playerCombat.playerCurrentState = playerCombat.playerState.offensive;
                comboButton.SetActive(true);
                HUDMenu.Share.playerComboCircle.gameObject.SetActive(true);
            }
            else if (GameConstants.enemyLife < 11 || (playerAnimation.Share && playerAnimation.Share.reEnter == false && GameConstants.isSubsituted == true) || GameConstants.SelectedCombos.Count <= 0)
            {
                comboButton.SetActive(false);
            }
            else
            {
                comboButton.SetActive(false);
            }
        }
        // A block breaks once totalPunchDefended goes over totalPunchesDefendable, and
        // blockReleased is forced.
        if (playerAnimation.isCovered) {
			if (playerAnimation.totalPunchDefended > GameConstants.totalPunchesDefendable)
				blockReleased ();
		}
		if (leftShield && rightShield) {
		}
		if (enemy && player)
			playerEnemyGap = Vector3.Distance (enemy.transform.position, player.transform.position);
		Allow_AttackOrNot ();

		// Reaching sprint range ends the sprint phase started by AttackCombo.
		if(pm && pm.distanceFromEnemy < playerMovement._instance.distanceTillSprint){
            Far = false;

        }
        // A deferred combo waits while the enemy is in impact or in its own combo, and it fires
        // once before calledCombo is cleared.
        if (!Far && calledCombo)
        {
            if ((AiAnimation.Share && AiAnimation.Share.isPlayingImpactAnimation()) || GameConstants.EnemyComboStatus)
            {
                return;
            }
                playComboAnimation();
            calledCombo = false;
           
           
           
           
        }
    }
    #region AttackingMechanism
    /// <summary>
    /// Ratio for controlling Attacks
    /// </summary>
    void Allow_AttackOrNot(){
		// With an attackRatio of 0.5, canAttack stays false for about half a second after an
		// attack. The second check sets it true in the same frame the timer reaches zero.
		if (timeForNextAttack > 0) {
			timeForNextAttack -= Time.deltaTime;
			canAttack = false;
		}
		if (timeForNextAttack <= 0) {
			canAttack = true;
		}
	}
    /// <summary>
    /// Attacks the chair with timing specified as sec when swipe gesture is recognised.
    /// </summary>
    /// <param name="sec">Sec.</param>
	public void AttackChair_Sec(float sec){
        // Both branches do the same work: they arm the weapon, tell the chair controller, and run
        // AttackChair after sec seconds, where 0 becomes 0.5. The button handlers pass 0.7.
        if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
        {
            GameConstants.weaponEnabled = true;
            ChairController._instance.AttackChairButtonCalled();
           
            
            if (sec == 0)
                sec = 0.5f;
            Invoke("AttackChair", sec);
        }
        else
        {
            GameConstants.weaponEnabled = true;
            ChairController._instance.AttackChairButtonCalled();
            if (sec == 0)
                sec = 0.5f;

            Invoke("AttackChair", sec);
        }

    }
    void weaponAttackProcessComplete(){
         ChairController._instance.weaponAttackCompleted = true;
    }
	/// <summary>
	/// Attacks the chair.
	/// </summary>
	public void AttackChair(){
		// In the tutorial the weapon attack runs with no further checks. Elsewhere it needs canAct
		// and no punch animation in progress. A table replaces the chair attack when isWeaponTable
		// is set.
		if (GameConstants.mode == GameConstants.GameMode.TUTORIAL) {
            SendMessage("WeaponAttackPerformed");
			GameConstants.attackingWithWeapon = true;
            ChairController._instance.weaponAttackCompleted = false;
            int attackType = GameConstants.Chair_Attack;
            if (GameConstants.isWeaponTable)
            {
                attackType = GameConstants.Table_Attack;
            }
            playerCombatScript.CallAttack (attackType);
			timeForNextAttack = attackRatio;

		} else {
            if (playerCombatScript.canAct)
            {
                if (!isPlayingPunchAnimation())
                {
                    GameConstants.attackingWithWeapon = true;
                    int attackType = GameConstants.Chair_Attack;
                    if (GameConstants.isWeaponTable)
                    {
                        attackType = GameConstants.Table_Attack;
                    }
                    playerCombatScript.CallAttack(attackType);
                    timeForNextAttack = attackRatio;

                    if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
                    {
                        SendMessage("WeaponAttackPerformed");
                    }
                    else
                    {

                    }
                }
                else
                {

                }
            }
            else
            {
            }
        }
	}

	/// <summary>
	/// canAttack is cleared at once. If the attack is refused, timeForNextAttack stays unchanged
	/// and Allow_AttackOrNot sets canAttack back on the next frame. The raw Attack methods use
	/// Attack_Simple indices 0 for cross, 1 for jab, 2 and 3 for the left and right uppercuts, 4
	/// and 5 for the swipes, and 6 for the double punch.
	/// </summary>
	public void AttackJab(){
		canAttack = false;
		if (playerCombatScript.canAct && !isPlayingPunchAnimation()) {
			playerCombatScript.CallAttack (GameConstants.Attack_Simple [1]);
			timeForNextAttack = attackRatio;
			if (GameConstants.mode == GameConstants.GameMode.TUTORIAL) {
                
                if (jabButtonPressed > 1)
                {
                    SendMessage("PressAgain");

                }
                else
                {
                    SendMessage("PressAgain");
                }

            }

		}
	}
	public void AttackCross(){
		canAttack = false;
		if (playerCombatScript.canAct) {
			if (!isPlayingPunchAnimation()) {
				playerCombatScript.CallAttack (GameConstants.Attack_Simple [0]);
				timeForNextAttack = attackRatio;
                if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
                {
                    // kickButtonPressed is counted by ButtonHook_Left_Right. Its first tutorial
                    // press calls AttackCross with the count at 1 and sends PressAgain. The second
                    // press goes to AttackSwipeRight, which sends CutPunchesPerformed.
                    if (kickButtonPressed > 1)
                    {
                        SendMessage("CutPunchesPerformed");

                    }
                    else
                    {
                        SendMessage("PressAgain");
                    }

                }
                else
                {
                }
            } else {
			}
		} else {

		}
	}
	public void AttackUpperCutLeft(){
		canAttack = false;
		if (playerCombatScript.canAct) {
			if (!isPlayingPunchAnimation()) {
				playerCombatScript.CallAttack (GameConstants.Attack_Simple [2]);
				timeForNextAttack = attackRatio;

                if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
                {
                    // From the second counted uppercut press, the tutorial receives JabPerformed
                    // instead of PressAgain.
                    if (cutPunchButtonPressed > 1)
                    {
                        SendMessage("JabPerformed");

                    }
                    else
                    {
                        SendMessage("PressAgain");
                    }

                }
                else
                {
   
                }
            } else {
			}
		} else {
		}
	}
	public void AttackUpperCutRight(){
		canAttack = false;
		if (playerCombatScript.canAct) {
			if (!isPlayingPunchAnimation()) {
				playerCombatScript.CallAttack (GameConstants.Attack_Simple [3]);
				timeForNextAttack = attackRatio;
                if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
                {
                    if (cutPunchButtonPressed > 1)
                    {
                        SendMessage("JabPerformed");

                    }
                    else
                    {
                        SendMessage("PressAgain");
                    }

                }
                else
                {

                }
            } else {
			}
		} else {
		}

	}
	public void attackDoublePunch(){
		canAttack = false;
		if (playerCombatScript.canAct) {
			if (!isPlayingPunchAnimation()) {
				playerCombatScript.CallAttack (GameConstants.Attack_Simple [6]);
				timeForNextAttack = attackRatio;
				if(GameConstants.mode == GameConstants.GameMode.TUTORIAL)
				{
                    SendMessage("DoublePunchPerformed");

                }
            } else {
			}
		} else {
		}
	}
    public void AttackSwipe()
    {
        canAttack = false;
        if (playerCombatScript.canAct)
        {
            if (!isPlayingPunchAnimation())
            {
                playerCombatScript.CallAttack(GameConstants.Attack_Simple[4]);
                timeForNextAttack = attackRatio;
                if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
                {
                    if (jabButtonPressed > 1)
                    {
                        SendMessage("PressAgain");

                    }
                    else
                    {
                        SendMessage("PressAgain");
                    }

                }
                else
                {

                }
            }
            else
            {
            }
        }
        else
        {

        }
    }
    public void AttackSwipeRight()
    {
        canAttack = false;
        if (playerCombatScript.canAct)
        {
            if (!isPlayingPunchAnimation())
            {
                playerCombatScript.CallAttack(GameConstants.Attack_Simple[5]);
                timeForNextAttack = attackRatio;
                if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
                {
                    if (kickButtonPressed > 1)
                    {
                        SendMessage("CutPunchesPerformed");

                    }
                    else
                    {
                        SendMessage("PressAgain");
                    }

                }
                else
                {

                }
            }
            else
            {
               
            }
        }
        else
        {
        }
    }
    #endregion
    /// <summary>
    /// Lowers the uses of every matching entry and drops an entry once its count reaches 0, so a
    /// count of 1 removes it and a count of 2 leaves 1. Only the first matching number leaves
    /// SelectedCombos. The result is then saved.
    /// </summary>
    public void DecrementCombo(int comboNumber)
    {
        for (int i = 0; i < MyCombosData.Count; i++)
        {
            if(MyCombosData[i].comboNumber == comboNumber)
            {
                MyCombosData[i].counts--;
                if (MyCombosData[i].counts <= 0)
                {
                    MyCombosData.RemoveAt(i);
                }
               
            }
        }
        SelectedCombos.Remove(comboNumber);
        SaveDataToJson();
    }
    /// <summary>
    /// Always writes ten slots. Slots past the end of the list get an empty string, which clears
    /// older data, and entries past the tenth are not saved.
    /// </summary>
    void SaveDataToJson()
    {
        string[] json = new string[10];
        for (int i = 0; i < 10; i++)
        {

            if (i < MyCombosData.Count)
            {
                json[i] = JsonUtility.ToJson(MyCombosData[i]);
                GameConstants.SelectCombo(i, json[i]);
            }
            else
            {
                json[i] = "";
                GameConstants.SelectCombo(i, json[i]);
            }
        }
        
    }
    /// <summary>
    /// Counts the non-empty slots and parses slots 0 up to that count. This holds because
    /// SaveDataToJson fills slots from 0 upward with no gaps.
    /// </summary>
    void RetrieveDataFromJson()
    {
        string[] json = new string[10];
        ComboData combo = new ComboData();
        for (int i = 0; i < 10; i++)
        {

            json[i] = GameConstants.GetCombo(i);
            if (json[i] != "")
            {
                MyCombosData.Add(combo);
            }
           
        }
        for (var i = 0; i < MyCombosData.Count; i++)
        {
            MyCombosData[i] = JsonUtility.FromJson<ComboData>(json[i]);
        }
    }
    #region COMBO CODE
    /// <summary>
    /// Plays testCombo through the normal AttackCombo path.
    /// </summary>
    public void AttackComboOf(){
        comboNumber = testCombo;
		AttackCombo ();
	}
	/// <summary>
	/// Runs when isAttackAllowed grants the slot or when the player is in the substitute state,
	/// which covers the entry combo after a swap. Outside the tutorial and tests it indexes
	/// GameConstants.SelectedCombos at random, so callers make sure the list is not empty first.
	/// </summary>
	public void AttackCombo(){
        if (!isAttackAllowed() && playerCombat.currentState != playerCombat.myPlayerState.substitute)
        {
            return;
        }
        playerCombat.currentState = playerCombat.myPlayerState.attack;
        if (GameConstants.weaponEnabled)
        {
            ChairController._instance.DropChair();
        }
        AiAnimation.Share.StopAllCoroutines();
        playeranimation.StopAllCoroutines();
        GameConstants.playerComboStamina = 0;
        GameConstants.ComboButtonClicked = true;
        playingCombo = true;
        comboButton.SetActive (false);
        if (!TestCombo){
            if(GameConstants.mode != GameConstants.GameMode.TUTORIAL)
            {
                Debug.Log("Total combos are : " + GameConstants.SelectedCombos.Count);
                int random = UnityEngine.Random.Range(0, GameConstants.SelectedCombos.Count);
                Debug.Log("Selected combo = " + random);
                comboNumber = GameConstants.SelectedCombos[random];
            }
            else
            {
                comboNumber = UnityEngine.Random.Range(minComboNumber, maxComboNumber);
            }
             

            // Outside tests the chosen number always indexes the get-up attack table.
            attackType = GameConstants.Attack_GetUp [comboNumber];
		} else {
            if (isGetUpTest)
            {
                attackType = GameConstants.Attack_GetUp[comboNumber];
            }
            else
            {
                attackType = GameConstants.Attack_Combo[comboNumber];
            }
        }
		if (pm.distanceFromEnemy > 2.1f) {
			LevelManager.instance.Deactivate_PickupItems ();
		} 

        float playComboAnimationTime = 0.3f;
		// Beyond 2.1 units the player sprints and the combo is deferred. The stop distance comes
		// from the band of attackType: 5 reads Attacking_Distance_Simple[5], 23 reads
		// Attacking_Distance_Combo[3], and 31 reads Attacking_Distance_ComboGetup[1], each plus
		// sprintOffset. Within range the animation starts after 0.3 seconds.
		if (pm.distanceFromEnemy > 2.1f) {
			if (attackType <20) {
				playerMovement._instance.distanceTillSprint = GameConstants.Attacking_Distance_Simple [attackType] + playerMovement._instance.sprintOffset;
			} else if (attackType < 30 && attackType>19) {
				playerMovement._instance.distanceTillSprint = GameConstants.Attacking_Distance_Combo [attackType - 20] + playerMovement._instance.sprintOffset;
			} else if (attackType > 29) {
				playerMovement._instance.distanceTillSprint = GameConstants.Attacking_Distance_ComboGetup [attackType - 30] + playerMovement._instance.sprintOffset;
			}
			pm.sprint = true;
			Far = true;
            calledCombo = true;

        } 
        else
        {
            Invoke("playComboAnimation", playComboAnimationTime);

            }

    }
	/// <summary>
	/// Ends any substitution display and plays the attack chosen in AttackCombo. Outside the
	/// tutorial it also spends one use of the combo and resets the combo stamina and flags.
	/// </summary>
	void playComboAnimation(){
        GameConstants.isSubsituted = false;
        playerAnimation.Share.animator.SetBool("ringEntry", false);
        if (GameConstants.mode != GameConstants.GameMode.TUTORIAL)
        {
            playerCombatScript.CallAttack(attackType);
            // Spends from the lists that the combo menu handed over last.
            SelectedCombos = GameConstants.SelectedCombos;
            MyCombosData = GameConstants.MyCombosData;
            // Both fields now refer to the GameConstants lists, so the removals inside
            // DecrementCombo change those lists directly.
            DecrementCombo(comboNumber);
            GameConstants.playerComboStamina = 0;
            isComboButtonActive = false;
            playingCombo = false;
        }
        if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
        {
            playerCombatScript.CallAttack(attackType);
            SendMessage("ComboPerformed");
        }
        GameConstants.substitueInProgress = false;

    }
    /// <summary>
    /// Clears the AI's subStarted flag if it is set.
    /// </summary>
    void ActiveSubstitute()
    {
        if (AiScript.instance.subStarted)
        {
              AiScript.instance.subStarted = false;
        }
    }
    #endregion
    #region TAP GESTURING
    /// <summary>
    /// The weapon check comes first, and it runs without an isAttackAllowed check. In the tutorial,
    /// presses 1 and 2 go to Button_Jab_Cross and later presses go to the uppercuts. After the
    /// tutorial, Random.Range(0, 2) returns 0 or 1, so each choice has even odds.
    /// </summary>
    public void PunchesButton()
    {
        if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
        {
            punchesButtonPressed += 1;
            if (GameConstants.canAttackWithWeapon && !GameConstants.enemyInSubstitute)
            {
                AttackChair_Sec(0.7f);
            }
            else
            {
                if (!TutorialMenuManager.instance.tutorialEnded)
                {
                    if (punchesButtonPressed < 3)
                    {
                        Button_Jab_Cross();
                    }
                    else
                    {
                        ButtonUpperCut_Left_Right();
                    }
                }
                else
                {
                    int random = UnityEngine.Random.Range(0, 2);
                    if (random < 1)
                    {
                        Button_Jab_Cross();
                    }
                    else
                    {
                        ButtonUpperCut_Left_Right();
                    }
                }
            }
        }
        else
        {
            if (GameConstants.canAttackWithWeapon && !GameConstants.enemyInSubstitute)
            {
                AttackChair_Sec(0.7f);
            }
            else
            {
                int random = UnityEngine.Random.Range(0, 2);
                if (random < 1)
                {
                    Button_Jab_Cross();
                }
                else
                {
                    ButtonUpperCut_Left_Right();
                }
            }
        }
    }
    /// <summary>
    /// Chooses between AttackJab and AttackSwipe. The tutorial counter rises only after the gate
    /// passes: the first counted press jabs and later presses swipe.
    /// </summary>
    public void Button_Jab_Cross()
    {

        if (!isAttackAllowed())
        {
            return;
        }
        if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
        {
            jabButtonPressed += 1;
            if (GameConstants.canAttackWithWeapon && !GameConstants.enemyInSubstitute)
            {
                AttackChair_Sec(0.7f);
            }
            else
            {
                if (!TutorialMenuManager.instance.tutorialEnded)
                {
                    if (jabButtonPressed < 2)
                    {
                        AttackJab();
                    }
                    else
                    {
                        AttackSwipe();
                    }
                }
                else
                {
                    int random = UnityEngine.Random.Range(0, 2);
                    if (random < 1)
                    {
                        AttackJab();
                    }
                    else
                    {
                        AttackSwipe();
                    }
                }
            }
        }

        else
        {
            if (GameConstants.canAttackWithWeapon && !GameConstants.enemyInSubstitute)
            {
                AttackChair_Sec(0.7f);
            }
            else
            {
                int random = UnityEngine.Random.Range(0, 2);
                if (random < 1)
                {
                    AttackJab();
                }
                else
                {
                    AttackSwipe();
                }
            }
            
        }
    }
    /// <summary>
    /// Same pattern as Button_Jab_Cross, with cutPunchButtonPressed selecting the left uppercut on
    /// the first tutorial press and the right one after it.
    /// </summary>
    public void ButtonUpperCut_Left_Right()
    {

        if (!isAttackAllowed())
        {
            return;
        }
        if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
        {
            cutPunchButtonPressed += 1;
            if (GameConstants.canAttackWithWeapon && !GameConstants.enemyInSubstitute)
            {
                AttackChair_Sec(0.7f);
            }
            else
            {
                if (!TutorialMenuManager.instance.tutorialEnded)
                {
                    if (cutPunchButtonPressed < 2)
                    {
                        AttackUpperCutLeft();
                    }
                    else
                    {
                        AttackUpperCutRight();
                    }
                }
                else
                {
                    int random = UnityEngine.Random.Range(0, 2);
                    if (random < 1)
                    {
                        AttackUpperCutLeft();
                    }
                    else
                    {
                        AttackUpperCutRight();
                    }
                }
            }

        }
        else
        {
            if (GameConstants.canAttackWithWeapon && !GameConstants.enemyInSubstitute)
            {
                AttackChair_Sec(0.7f);
            }
            else
            {
                int random = UnityEngine.Random.Range(0, 2);
                if (random < 1)
                {
                    AttackUpperCutLeft();
                }
                else
                {
                    AttackUpperCutRight();
                }
            }
        }
    }
    /// <summary>
    /// Same pattern, with kickButtonPressed choosing AttackCross first and AttackSwipeRight on
    /// later tutorial presses.
    /// </summary>
    public void ButtonHook_Left_Right()
    {
        if (!isAttackAllowed())
        {
            return;
        }
        if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
        {
            kickButtonPressed += 1;
            if (GameConstants.canAttackWithWeapon && !GameConstants.enemyInSubstitute)
            {
                AttackChair_Sec(0.7f);
            }
            else
            {
                if (!TutorialMenuManager.instance.tutorialEnded)
                {
                    if (kickButtonPressed < 2)
                    {
                        AttackCross();
                    }
                    else
                    {
                        AttackSwipeRight();
                    }
                }
                else
                {
                    int random = UnityEngine.Random.Range(0, 2);
                    if (random < 1)
                    {
                        AttackCross();
                    }
                    else
                    {
                        AttackSwipeRight();
                    }
                }
            }

        }
        else
        {
            if (GameConstants.canAttackWithWeapon && !GameConstants.enemyInSubstitute)
            {
                AttackChair_Sec(0.7f);
            }
            else
            {
                int random = UnityEngine.Random.Range(0, 2);
                if (random < 1)
                {
                    AttackCross();
                }
                else
                {
                    AttackSwipeRight();
                }
            }
            
        }
    }
    /// <summary>
    /// Has no tutorial counter. A held weapon takes priority over the double punch.
    /// </summary>
    public void Button_DoublePunch()
    {
        if (!isAttackAllowed())
        {
            return;
        }
        {
            if (GameConstants.canAttackWithWeapon && !GameConstants.enemyInSubstitute)
            {
                AttackChair_Sec(0.7f);
            }
            else
            {
                attackDoublePunch();
            }
        }
    }
    public void AttackCovered()
    {
	}
	/// <summary>
	/// Only counts into totalCombo, and only when the player can act and neither the player's punch
	/// nor the enemy's impact animation is playing.
	/// </summary>
	public void ComboAttack(){
        if (playerCombatScript.canAct)
        {
            if (!isPlayingPunchAnimation()&&!isPlayingImpactAnimation())
            {
                totalCombo += 1;
                    if (GameConstants.mode == GameConstants.GameMode.TUTORIAL)
                {
                }
            }
            else {
            }
        }
        else {

        }
}

	public void rightEndClicked(){
		AttackCross ();
	}
    public void leftEndClicked()
    {
		AttackJab ();
    }

	public void rightEndSwipePressed(){
		initialPosition = Input.mousePosition;
    }

	/// <summary>
	/// A drag over 10 pixels takes its larger axis, so a move of (30, 12) swipes and (4, 25) gives
	/// an uppercut. Shorter moves count as taps. A double click cancels the pending single tap, and
	/// a lone tap waits 0.2 seconds so that a double click can still cancel it. These paths call
	/// the Attack methods directly, without isAttackAllowed.
	/// </summary>
	public void rightEndSwipeReleased(){
		finalPosition = Input.mousePosition;
		swipeDistanceY = Mathf.Abs (finalPosition.y - initialPosition.y);
		swipeDistanceX = Mathf.Abs (finalPosition.x - initialPosition.x);
		if (swipeDistanceX > swipeDistanceY && (swipeDistanceX>10)){
			AttackSwipeRight ();	
		}
		else if (swipeDistanceY > swipeDistanceX && (swipeDistanceY>10)){
			AttackUpperCutRight ();	
		}	
		else if(ClickManager.instance.DoubleClick()){
			attackDoublePunch ();
			CancelInvoke ("rightEndClicked");
		}
		else{
			Invoke ("rightEndClicked",0.2f);
		}
	}
	
	public void doublePunchAttacked(){
		attackDoublePunch ();
	}
	public void leftEndSwipePressed(){
		initialPosition = Input.mousePosition;

	}
	/// <summary>
	/// Mirror of rightEndSwipeReleased for the left side, using AttackSwipe, AttackUpperCutLeft and
	/// leftEndClicked.
	/// </summary>
	public void leftEndSwipeReleased(){
		finalPosition =  Input.mousePosition;
		swipeDistanceY = Mathf.Abs (finalPosition.y - initialPosition.y);
		swipeDistanceX = Mathf.Abs (finalPosition.x - initialPosition.x);
		if (swipeDistanceX > swipeDistanceY && (swipeDistanceX>10)){
			AttackSwipe ();	
		}
		else if (swipeDistanceY > swipeDistanceX && (swipeDistanceY>10)){
			AttackUpperCutLeft ();	
		}
		else if(ClickManager.instance.DoubleClick()){
			attackDoublePunch ();
			CancelInvoke ("leftEndClicked");
		}else{
			Invoke ("leftEndClicked",0.2f);
		}
	}

    /// <summary>
    /// block_1 starts the guard and block_3 in blockReleased ends it. Update also calls
    /// blockReleased when too many punches have been defended.
    /// </summary>
    public void blockPressed(){
		isBlocked = true;
        playerCombatScript.CallDefense ("block_1");
    }
	public void blockReleased(){
		isBlocked = false;
        playerCombatScript.CallDefense ("block_3");
		blockTime = 0;
    }

    #endregion
    #region MISC_CHECKS

    /// <summary>
    /// Reads the attack flag of the first Animator found under the player's animation object.
    /// </summary>
    public bool isPlayingPunchAnimation(){
		Animator playerAnim = playeranimation.gameObject.GetComponentInChildren<Animator> ();
		return playerAnim.GetBool ("attack");
	}
	/// <summary>
	/// Reads the impact flag from the Animator on the enemy object itself.
	/// </summary>
	public bool isPlayingImpactAnimation(){
		Animator enemyAnim = enemy.gameObject.GetComponent<Animator> ();
		return enemyAnim.GetBool ("impact");
	}

	public void pauseButtonClicked(){
		Instantiate (PrefabsContainer.instance.PauseMenu);
        HUDMenu.Share.HideJoystick();
	}
    #endregion
}

/// <summary>
/// Serializable so that JsonUtility can write and read the public fields. The empty constructor
/// keeps new ComboData() compiling, because declaring the two-argument constructor removes C#'s
/// implicit default one.
/// </summary>
[System.Serializable]
public class ComboData
{
    public int comboNumber;
    public int counts;
    public string name;
    public ComboData()
    {
    }
    public ComboData(int comboNumber, int count)
    {
        this.comboNumber = comboNumber;
        counts = count;
    }
}
