/*
 * Runs the combo selection menu, where the player previews combos on two animated figures, buys
 * them with coins into an inventory, and saves the selection. Start builds the combo buttons and
 * records both figures' starting poses. It then applies locks from the unlocked levels and reloads
 * saved combo data, rebuilding inventory entries through AddItem and UpdateExistingItem. Attack
 * plays a preview: it moves the attacker to a per-combo distance, and a coroutine reads the clip
 * length and schedules Reset; clicking another combo mid-preview forces a stop instead. BuyCombo
 * fills myCombos and comboData, which SaveDataToJson writes to ten slots before BackButton or
 * StartMatch hand them to GameConstants.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Analytics;

public class ComboSelectionMenuManager : MonoBehaviour
{
    /// <summary>
    /// Awake chooses Tutorial only when the "ComboTutorial" item is not yet unlocked, which in
    /// practice means the first visit.
    /// </summary>
    public enum ComboMenuStates
    {
        Default,
        Tutorial
    };
    /// <summary>
    /// Static so ComboTutorialManager can read it and ExitTutorial can set it back to Default.
    /// </summary>
    public static ComboMenuStates state;

    public enum ComboTutorialStates
    {
        Combos,
        AddCombos,
        Inventory
    };
    public static ComboTutorialStates tutorialStates;
    public GameObject combosTutorialManager;

    [HideInInspector]
    public List<ComboData> comboData = new List<ComboData>(10);

    /// <summary>
    /// One JSON string per save slot, with an empty string marking an unused slot. Start replaces
    /// the array with ten fresh entries.
    /// </summary>
    public string[] savedToJson_String;

    [Header("Player Objects in Grid")]
    public Transform player1;
    public Transform player2;
    Animator playerAnim;
    Animator enemyAnim;
    public Transform cameraObject;

	[HideInInspector]
    public int comboNumber;
    /// <summary>
    /// Gap between the two figures, recomputed every frame in Update; MaintainDistance reads it.
    /// </summary>
    public float Distance;
    /// <summary>
    /// Start captures these poses before any preview moves the figures, and Reset restores them.
    /// </summary>
    Vector3 playerPosition;
    Vector3 enemyPosition;
    Vector3 playerRotation;
    Vector3 enemyRotation;

    GameObject menuPlayer;
	PlayerInstantiationScript menuPlayerInstantiation;

    /// <summary>
    /// Handle to the running preview coroutine, so a new Attack or ForceStopAnimation can stop it.
    /// </summary>
    Coroutine playerCR_GetLength;
    /// <summary>
    /// True from Attack until Reset. While it is set, further Attack calls can only force a stop.
    /// </summary>
    bool attacking = false;

    [Header("Combos Container Objects")]
    public List<int> myCombos;
    public Scrollbar mainCombosScrollBar;
	public GameObject myInventory;
	public GameObject inventoryContainer;
	[HideInInspector]
	public GameObject goToUpdate;
	
    public GameObject startMatchButton;
	public GameObject combosContainer;
	[HideInInspector]
	public List<GameObject> combosList;
	public List<GameObject> inventoryItems = new List<GameObject>();
	public GameObject selectionSprite;
	GameObject insufficientAmountDialog;

    public Color32 colorforSelected;
    Color defaultColor;
    /// <summary>
    /// Index of the button currently tinted colorforSelected, so its default colour can be restored
    /// when the selection moves.
    /// </summary>
    int lastComboSelected;
    /// <summary>
    /// Combo clicked while a preview was playing; ResetAttack replays it.
    /// </summary>
    int resetComboNumber;

	[HideInInspector]
	public int totalCombosAllowed;

    public Text comboNameDisplayer;
    public Text inventoryRemainingCombos;

    /// <summary>
    /// Stays true until Update's opening scrollbar animation finishes.
    /// </summary>
    bool animateStart = true;

    /// <summary>
    /// Index-aligned with combosList and with GameConstants.CombosUnlock_AtLevel.
    /// </summary>
    public GameObject[] Locks;

    public static ComboSelectionMenuManager instance;

    /// <summary>
    /// Placeholder that RetrieveDataFromJson adds to grow comboData before each slot is parsed into
    /// its own object.
    /// </summary>
    ComboData emptyElement = new ComboData();
    string emptyString = string.Empty;

    [HideInInspector]
    public int levelsUnlocked;

    void Awake()
    {
        // The first instance is kept, and later ones do not replace it.
        if (instance == null)
        {
            instance = this;
        }

        // The unlock entry acts as a seen-once flag: the first Awake switches to Tutorial and
        // unlocks it, so later visits start in Default.
        if (GameConstants.isItemUnlocked("ComboTutorial"))
        {
            state = ComboMenuStates.Default;
        }
        else
        {
            state = ComboMenuStates.Tutorial;
            GameConstants.unlockItem("ComboTutorial");
        }
    }
    // Use this for initialization
    void Start()
    {
        myCombos = new List<int>(GameConstants.TotalAllowedCombos);
        // Each child becomes a combo button labelled with the abbreviation at the same index, so
        // the child count must not exceed that table.
        for (int i = 0; i < combosContainer.transform.childCount; i++)
        {
            combosList.Add(combosContainer.transform.GetChild(i).gameObject);
            combosList[i].transform.GetChild(0).GetComponent<Text>().text = GameConstants.ComboNamesAbreviations[i];
        }

        // The first button's colour serves as the unselected tint that MoveSelectionSpriteTo
        // restores.
        defaultColor = combosList[0].GetComponent<Image>().color;

        savedToJson_String = new string[10];

        playerPosition = player1.transform.position;
        enemyPosition = player2.transform.position;

        playerRotation = player1.transform.eulerAngles;
        enemyRotation = player2.transform.eulerAngles;

        playerAnim = player1.transform.GetComponent<Animator>();
        enemyAnim = player2.transform.GetComponent<Animator>();

        startMatchButton.SetActive(false);

		// The sub-menu decides what is visible. From the main menu or versus, the menu player's
		// characters are hidden (versus skips null slots), and only versus shows the start button.
		// In a game, the two preview figures are hidden.
		if (MenuManager.subState == MenuManager.SubMenuState.MAIN_MENU)
        {
            menuPlayer = GameObject.FindGameObjectWithTag("MenuPlayer");
			menuPlayerInstantiation = menuPlayer.GetComponent<PlayerInstantiationScript>();

            for (int i = 0; i < GameConstants.TotalPlayers; i++)
            {
                menuPlayerInstantiation.Players[i].SetActive(false);
            }

            startMatchButton.SetActive(false);
        }
		else if (MenuManager.subState == MenuManager.SubMenuState.VERSUS)
        {
			menuPlayer = GameObject.FindGameObjectWithTag("MenuPlayer");
			menuPlayerInstantiation = menuPlayer.GetComponent<PlayerInstantiationScript>();

			for (int i = 0; i < menuPlayerInstantiation.Players.Count; i++)
            {
				if (menuPlayerInstantiation.Players[i] != null)
				{
					menuPlayerInstantiation.Players [i].SetActive (false);
				}
            }

            startMatchButton.SetActive(true);
        }
		else if (MenuManager.subState == MenuManager.SubMenuState.GAME)
        {
            player1.gameObject.SetActive(false);
            player2.gameObject.SetActive(false);

            startMatchButton.SetActive(false);
        }

        // Must run before totalCombosAllowed is set and before InitialiseComboData, since both
        // depend on what it sets up.
        InitialiseLocks();

        // For example, levelsUnlocked of 3 allows 3 combos and 4 or more allows 4; BuyCombo caps
        // purchases with it and the "n / max" label shows it.
        if (levelsUnlocked < 4)
        {
            totalCombosAllowed = 3;
        }
        else
        {
            totalCombosAllowed = 4;
        }

        InitialiseComboData();
    }

    void InitialiseLocks()
    {
        // Attach Locks to each combo
        for (int i = 0; i < 10; i++)
        {
            // The loop keeps the last index whose "1_Level_(i+1)" is unlocked. For example, with
            // levels 1 to 4 unlocked, levelsUnlocked becomes 3.
            if (GameConstants.isItemUnlocked("1_Level_" + (i + 1)))
            {
                levelsUnlocked = i;
            }
        }

        // When nothing or only level 1 is unlocked the loop leaves 0, which is raised to 1.
        if (levelsUnlocked <= 0)
        {
            levelsUnlocked = 1;
        }

        for (int i = 0; i < Locks.Length; i++)
        {
            // Locks.Length must not exceed the number of buttons. A locked combo keeps its lock
            // visible, labelled with its level, and has its button disabled.
            Locks[i].transform.parent = combosList[i].transform;
            // A combo whose unlock level equals levelsUnlocked is unlocked: that level is
            // complete.
            if (GameConstants.CombosUnlock_AtLevel[i] <= levelsUnlocked)
            {
                Locks[i].SetActive(false);
            }
            else
            {
                Locks[i].transform.GetChild(0).GetComponent<Text>().text = "Complete Level " + GameConstants.CombosUnlock_AtLevel[i];
                // Anchored position is relative to the new parent button, placing the lock 45
                // units below its centre.
                Locks[i].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -45f);
                combosList[i].GetComponent<Button>().interactable = false;
            }
        }
    }

    void InitialiseComboData()
    {
        // Rebuilds the inventory by making one pass per saved copy. The first pass for a combo
        // adds it to myCombos and creates its item; later passes go through UpdateExistingItem.
        // For example, an entry with comboNumber 2 and counts 3 gives one item showing 3 and three
        // entries of 2 in myCombos, and comboData keeps counts 3.
        RetrieveDataFromJson();
        for (int i = 0; i < comboData.Count; i++)
        {
            for (int j = 0; j < comboData[i].counts; j++)
            {
                if (myCombos.Contains(comboData[i].comboNumber))
                {
                    // comboNumber is set before each call because both UpdateExistingItem and
                    // AddItem read it rather than taking a parameter.
                    comboNumber = comboData[i].comboNumber;
                    UpdateExistingItem();
                }
                else
                {
                    myCombos.Add(comboData[i].comboNumber);
                    comboNumber = comboData[i].comboNumber;
                    AddItem();
                }
            }
        }
        // After loading, the selection returns to combo 0 and highlights it.
        comboNumber = 0;
        MoveSelectionSpriteTo(combosList[comboNumber]);
    }

    void MoveSelectionSpriteTo(GameObject target)
    {
        // The sprite is centred on the target and then hidden; the visible highlight is the button
        // tint. The tint follows comboNumber, not target, so comboNumber must be set before
        // calling.
        selectionSprite.transform.parent = target.transform;
        selectionSprite.transform.localPosition = Vector3.zero;
        selectionSprite.gameObject.SetActive(false);

        // The old button's tint is restored only when the selection has changed, after which the
        // current button is tinted.
        if (lastComboSelected != comboNumber)
        {
            combosList[lastComboSelected].GetComponent<Image>().color = defaultColor;
            lastComboSelected = comboNumber;
        }
        combosList[comboNumber].GetComponent<Image>().color = colorforSelected;

        comboNameDisplayer.text = GameConstants.ComboNames[comboNumber];

        // The name pops in from zero scale with a bounce, ignoring time scale so it still animates
        // when time is stopped. A second tween scales it back to 1 after a one-second delay.
        iTween.ScaleFrom(comboNameDisplayer.gameObject, iTween.Hash("x", 0f, "y", 0f, "z", 0, "Time", 0.6f, "ignoretimescale", true, "EaseType", "easeOutBounce"));

        iTween.ScaleTo(comboNameDisplayer.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "Time", 0.6f, "ignoretimescale", true, "EaseType", "easeOutBounce", "delay", 1));

        inventoryRemainingCombos.text = myCombos.Count + " / " + totalCombosAllowed;
    }

    // Update is called once per frame
    void Update()
    {
        // Kept current every frame because MaintainDistance reads it at the moment an attack
        // starts.
        Distance = Vector3.Distance(player1.transform.position, player2.position);

        // Eases the scrollbar 10% of the way to 1 each frame (0 → 0.1 → 0.19 → ...). Once it
        // reaches 0.999, the second branch recentres the sprite once and ends the animation.
        if (animateStart && mainCombosScrollBar.value < 0.999f)
        {
            mainCombosScrollBar.value = Mathf.Lerp(mainCombosScrollBar.value, 1f, 0.1f);
        }
        else if (animateStart && mainCombosScrollBar.value > 0.99f)
        {
            animateStart = false;
            selectionSprite.transform.localPosition = Vector3.zero;
        }
    }

    public void Attack(int cNumber)
    {
        // During a preview, clicking a different combo records it and force-stops the preview,
        // while the same combo is ignored. Either way, nothing new plays here.
        if (attacking)
        {
            if (cNumber != comboNumber)
            {
                resetComboNumber = cNumber;
                ForceStopAnimation();
            }

            return;
        }

		// In a game the figures are hidden, so a click only selects and highlights the combo.
		if (MenuManager.subState == MenuManager.SubMenuState.GAME)
        {
            comboNumber = cNumber;

            MoveSelectionSpriteTo(combosList[comboNumber]);

            return;
        }

        if (playerCR_GetLength != null)
        {
            StopCoroutine(playerCR_GetLength);
        }

        attacking = true;
        comboNumber = cNumber;
        // AttackNum picks the attacker's clip, and Impact sets the matching ImpactNum on the
        // enemy.
        playerAnim.SetFloat("AttackNum", comboNumber);
        playerAnim.SetTrigger("Attack_");

        // Reads the per-combo distance for comboNumber, so it must run after comboNumber is
        // assigned.
        MaintainDistance();

        Impact();

        // The coroutine's final Reset clears attacking, ending the preview.
        playerCR_GetLength = StartCoroutine(getLengthOfAnimation_Attack());
        MoveSelectionSpriteTo(combosList[comboNumber]);
    }

    void Impact()
    {
        enemyAnim.SetFloat("ImpactNum", comboNumber);
        enemyAnim.SetTrigger("Impact_");
    }

    IEnumerator getLengthOfAnimation_Attack()
    {
        // Waits 0.2 s so the animator has entered the attack clip before layer 0's clip length is
        // read.
        yield return new WaitForSeconds(0.2f);
        AnimatorClipInfo[] clipInfo = playerAnim.GetCurrentAnimatorClipInfo(0);
        float time = clipInfo[0].clip.length;

        // The tutorial is given the clip length so it can hide its panel during the preview.
        if (state == ComboMenuStates.Tutorial)
        {
            combosTutorialManager.GetComponent<ComboTutorialManager>().PlayingCombo(time);
        }

        // Resets 0.3 s before the clip would end, measured from the read. For example, a 2 s clip
        // resets 1.7 s after the read, 1.9 s after Attack.
        yield return new WaitForSeconds(time - 0.3f);
        Reset();
    }

    public void Reset()
    {
        // Restores the poses from Start and clears attacking so the next Attack plays. It is also
        // invoked by name from ForceStopAnimation.
        player1.transform.position = playerPosition;
        player1.transform.eulerAngles = playerRotation;
        player2.transform.position = enemyPosition;
        player2.transform.eulerAngles = enemyRotation;
        attacking = false;
    }

    void ForceStopAnimation()
    {
        // Cancels the pending coroutine Reset and then resets after 0.1 s through Invoke by method
        // name, so renaming Reset would silently break it.
        if (playerCR_GetLength != null)
        {
            StopCoroutine(playerCR_GetLength);
        }

        playerAnim.SetTrigger("ForceStop");
        enemyAnim.SetTrigger("ForceStop");

        float resetTime = 0.1f;

        Invoke("Reset", resetTime);
    }

    void ResetAttack()
    {
        Attack(resetComboNumber);
    }
    public float distanceToMaintain;
    public Vector3 vect;
    public void MaintainDistance()
    {
        // Moves the attacker along the line to the enemy until the gap equals the combo's
        // distance. For example, with Distance 3 and a target of 1.2, it steps 1.8 toward the
        // enemy; a target larger than Distance moves it away.
        distanceToMaintain = GameConstants.Attacking_Distance_ComboGetup[comboNumber];
        vect = player2.transform.position - player1.transform.position;
        vect = vect.normalized;
        vect *= Distance - distanceToMaintain;
        player1.transform.position += vect;
    }

    public void BuyCombo()
    {
        // A purchase is refused when all slots are used or the combo is already owned, so each
        // combo is bought at most once.
        if (this.myCombos.Count >= totalCombosAllowed || this.myCombos.Contains(this.comboNumber))
        {
            return;
        }

        // The tutorial advances to its inventory step before the coin check.
        if (state == ComboMenuStates.Tutorial)
        {
            combosTutorialManager.GetComponent<ComboTutorialManager>().PointInventoryItems();
        }

        int coins = GameConstants.getCoins();
        // A shortfall opens at most one dialog while one exists and records the missing amount.
        // For example, 40 coins against a price of 100 stores 60.
        if (coins <= 0 || coins < GameConstants.CombosPrice)
        {
            if (insufficientAmountDialog == null)
            {
                InsufficientAmountDialogListener.descriptionText = "InSufficient Coins";
                GameConstants.neededCoins = GameConstants.CombosPrice - coins;
                insufficientAmountDialog = Instantiate(PrefabsContainer.instance.InsufficientAmountDialogue);
            }
            return;
        }
        // Coins are deducted and stored before the inventory changes.
        coins = coins - GameConstants.CombosPrice;
        GameConstants.updateCoins(coins);

        // The bought combo's button is disabled.
        this.combosList[this.comboNumber].GetComponent<Button>().interactable = false;

        if (this.myCombos.Contains(this.comboNumber))
        {
            UpdateExistingItem();
            return;
        }
        else
        {
            this.myCombos.Add(this.comboNumber);
        }

        // A new entry starts at one copy and is named with the combo's abbreviation.
        ComboData data = new ComboData();
        data.counts = 1;
        data.comboNumber = this.comboNumber;
        data.name = GameConstants.ComboNamesAbreviations[this.comboNumber];

        this.comboData.Add(data);

        AddItem();
    }

    void UpdateExistingItem()
    {
        // The item is found by its name, which AddItem sets to the combo number. Its count text
        // must hold an integer for Parse.
        goToUpdate = inventoryItems.Find(obj => obj.name == System.String.Empty + this.comboNumber);

        int count = System.Int32.Parse(goToUpdate.GetComponent<InventoryItem>().counts.text);
        count++;

        goToUpdate.GetComponent<InventoryItem>().counts.text = System.String.Empty;
        goToUpdate.GetComponent<InventoryItem>().counts.text = System.String.Empty + count;

        // Each extra copy adds another entry, keeping myCombos.Count equal to total copies.
        myCombos.Add(this.comboNumber);

        // The matching comboData count rises only while below the displayed count. During loading
        // the entry already holds the full count, so it stays unchanged.
        for (int i = 0; i < comboData.Count; i++)
        {
            if (comboData[i].comboNumber == comboNumber && this.comboData[i].counts < count)
            {
                this.comboData[i].counts++;
            }
        }
    }

    public void AddItem()
    {
		// Shows the inventory panel in case it was hidden.
		myInventory.gameObject.SetActive (true);

        GameObject _data = Instantiate(PrefabsContainer.instance.InventoryComboItem, inventoryContainer.transform);

        _data.GetComponent<InventoryItem>().name.text = GameConstants.ComboNamesAbreviations[this.comboNumber];
        _data.GetComponent<InventoryItem>().counts.text = System.String.Empty + 1;
        _data.GetComponent<InventoryItem>().comboNumber = this.comboNumber;

        // Reports a "Combo" analytics event with the abbreviation and number.
        string eventString = "Combo";
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Combo Name", _data.GetComponent<InventoryItem>().name.text + " : " + comboNumber);

        Analytics.CustomEvent(eventString,eventData);

        // A new item hides its count label.
        _data.GetComponent<InventoryItem>().counts.gameObject.SetActive(false);
        // This name is the key UpdateExistingItem searches for.
        _data.name = System.String.Empty + this.comboNumber;
        this.inventoryItems.Add(_data);

        inventoryRemainingCombos.text = myCombos.Count + " / " + totalCombosAllowed;
    }

    public void SaveDataToJson()
    {
        // Fills all ten slots: the first comboData.Count with JSON and the rest with empty
        // strings, clearing leftover data. Entries beyond ten are not written.
        for (int i = 0; i < 10; i++)
        {
            if (i < comboData.Count)
            {
                savedToJson_String[i] = JsonUtility.ToJson(comboData[i]);
                GameConstants.SelectCombo(i, savedToJson_String[i]);
            }
            else
            {
                savedToJson_String[i] = emptyString;
                GameConstants.SelectCombo(i, savedToJson_String[i]);
            }
        }
    }

    public void RetrieveDataFromJson()
    {
        // First counts the non-empty slots to size comboData, then parses slots 0 to n-1. This
        // relies on the filled slots being contiguous from 0, which SaveDataToJson produces.
        for (int i = 0; i < 10; i++)
        {
            savedToJson_String[i] = GameConstants.GetCombo(i);
            if (savedToJson_String[i] != System.String.Empty)
            {
                comboData.Add(emptyElement);
            }
        }

        for (int i = 0; i < comboData.Count; i++)
        {
            comboData[i] = JsonUtility.FromJson<ComboData>(savedToJson_String[i]);
        }
    }

    public void BackButton()
    {
        // Saves, then hands the lists to GameConstants before the menu is destroyed.
        SaveDataToJson();
        GameConstants.SelectedCombos = myCombos;
        GameConstants.MyCombosData = this.comboData;
        BackgroundMusicController.instance.playButtonClickSound();

		// Returns to wherever the menu was opened from: the main menu through a camera flag and
		// prefab, a game by restoring time scale to 1, and otherwise the versus menu.
		if (MenuManager.subState == MenuManager.SubMenuState.MAIN_MENU)
        {
            CameraAdjustments.moveCameraFromComboSelectionToMain = true;
            Instantiate(PrefabsContainer.instance.MainMenuPrefab);
        }
		else if (MenuManager.subState == MenuManager.SubMenuState.GAME)
        {
            // Start The Game
            Time.timeScale = 1f;
        }
        else
        {
            Instantiate(PrefabsContainer.instance.VersusMenuPrefab);
        }

        // Destroys the whole root hierarchy, including this component.
        Destroy(this.transform.root.gameObject);
    }

    public void StartMatch()
    {
        // menuPlayerInstantiation is set in Start only for the main menu and versus, and only
        // versus shows the start button.
        SaveDataToJson();
        GameConstants.SelectedCombos = this.myCombos;
        GameConstants.MyCombosData = this.comboData;

        ControllerScript.LoadGamePlayScene();

        Destroy(menuPlayerInstantiation.gameObject);
        Destroy(this.transform.root.gameObject);
    }

}
