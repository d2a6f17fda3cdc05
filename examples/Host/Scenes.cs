// The scenes and prefabs that the Unity editor would hold, built as plain GameObjects with the game's
// scripts and the fields they use. Menus that this code doesn't hold are blank named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each private scene method builds one scene's objects and fills the public fields that the game's
/// scripts read, in place of what the editor would have serialized.
/// </summary>
public static class Scenes
{
    /// <summary>The prefabs of the loaded scene, by name, for `open`.</summary>
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    /// <summary>
    /// These names are the strings SceneManager.LoadScene is given, by Program and by
    /// ControllerScript's loaders.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("Wrestling_Match", Match);
        Engine.AddScene("CornerCombo", CornerCombo);
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the local transform, so At always sets a
    /// position relative to the parent.
    /// </summary>
    static GameObject Go(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Creates a child holding just one component and returns that component.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Go(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Tag, Off and At return the object they change so that calls can be nested around Go.
    /// </summary>
    static GameObject Tag(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    static GameObject Off(GameObject go)
    {
        // Inactive objects can't be found by `click`, only by `show`.
        go.SetActive(false);
        return go;
    }

    static GameObject At(GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Records the root under its name, replacing any earlier entry of the same name, and returns
    /// what Engine.Prefab gives back; that returned object is the one stored in the scripts'
    /// fields.
    /// </summary>
    static GameObject Prefab(GameObject root)
    {
        Prefabs[root.name] = root;
        return Engine.Prefab(root);
    }

    static AudioSource Sound(GameObject go)
    {
        return go.AddComponent<AudioSource>();
    }

    static AudioClip Clip(string name)
    {
        // A clip carrying only a name.
        return new AudioClip { name = name };
    }

    static GameObject[] Children(string name, GameObject parent, int count)
    {
        // Numbering starts at 1: Children("Locked", s, 8) gives Locked1 to Locked8. An empty name
        // gives objects named "1", "2" and so on.
        return Enumerable.Range(1, count).Select(i => Go(name + i, parent)).ToArray();
    }

    /// <summary>PrefabsContainer, the menu prefabs and the resources; both scenes hold them.</summary>
    static void Container()
    {
        // Container starts both game scenes, so `open` only sees the prefabs of the scene loaded
        // last. CornerCombo doesn't call Container and leaves the list as it was.
        Prefabs.Clear();
        PrefabsContainer c = Add<PrefabsContainer>("PrefabsContainer", null);
        // Ten wrestler prefabs, Wrestler1 to Wrestler10, each with an Animator whose avatar is
        // named to match.
        c.Wrestlers = Enumerable.Range(1, 10).Select(i =>
        {
            GameObject w = Prefab(Go("Wrestler" + i, null, typeof(Animator)));
            w.GetComponent<Animator>().avatar = new Avatar { name = "Avatar" + i };
            return w;
        }).ToArray();
        c.VersusMenuPrefab = Prefab(new GameObject("VersusMenu"));
        c.MainMenuPrefab = Prefab(new GameObject("MainMenu"));
        c.PauseMenu = Prefab(new GameObject("PauseMenu"));
        // The career menu is reachable both as a prefab and as the resource path
        // "Menus/CareerMenu".
        Engine.AddResource("Menus/CareerMenu", Prefab(new GameObject("CareerMenu")));
        c.ComboSelectionMenu = Prefab(ComboMenu());

        // The dialog's label, close button and coin widget are the children that
        // AlertDialogManager.Start fills and shows; the same object is also the resource
        // "SubMenus/AlertDialog".
        AlertDialogManager alert = Prefab(new GameObject("AlertDialog", typeof(AlertDialogManager))).GetComponent<AlertDialogManager>();
        alert.description = Add<UILabel>("Description", alert.gameObject);
        alert.closeButton = Go("Close", alert.gameObject);
        alert.coinWidget = Go("Coins", alert.gameObject);
        c.AlertDialogue = alert.gameObject;
        Engine.AddResource("SubMenus/AlertDialog", alert.gameObject);

        InsufficientAmountDialogListener insufficient = Prefab(new GameObject("InsufficientAmountDialog", typeof(InsufficientAmountDialogListener))).GetComponent<InsufficientAmountDialogListener>();
        insufficient.description = Add<UILabel>("Description", insufficient.gameObject);
        c.InsufficientAmountDialogue = insufficient.gameObject;

        InventoryItem item = Prefab(new GameObject("InventoryItem", typeof(InventoryItem))).GetComponent<InventoryItem>();
        item.name = Add<Text>("Name", item.gameObject);
        item.counts = Add<Text>("Counts", item.gameObject);
        c.InventoryComboItem = item.gameObject;

        // The music object's AudioSource and click clip are what playButtonClickSound plays.
        BackgroundMusicController music = Add<BackgroundMusicController>("BackgroundMusic", null);
        music.source = Sound(music.gameObject);
        music.buttonClickSound = Clip("button_click");
    }

    static GameObject ComboMenu()
    {
        GameObject root = new GameObject("ComboSelectionMenu");
        ComboSelectionMenuManager m = root.AddComponent<ComboSelectionMenuManager>();
        GameObject panel = Go("Panel", root);
        m.combosContainer = Go("Combos", panel);
        // Fifteen combo buttons, Combo1 to Combo15, each with a Text label child; this is one
        // button per entry of GameConstants.Combos.
        for (int i = 1; i <= 15; i++) Go("Label", Go("Combo" + i, m.combosContainer, typeof(Image), typeof(Button)), typeof(Text));
        // Fifteen locks, one per combo button, each a RectTransform with a Text child.
        m.Locks = Enumerable.Range(1, 15).Select(i =>
        {
            GameObject lockSprite = Go("Lock" + i, panel, typeof(RectTransform));
            Go("Text", lockSprite, typeof(Text));
            return lockSprite;
        }).ToArray();
        m.mainCombosScrollBar = Add<Scrollbar>("ScrollBar", panel);
        // The inventory starts inactive, and its Items child is where inventory entries go.
        m.myInventory = Off(Go("Inventory", panel));
        m.inventoryContainer = Go("Items", m.myInventory);
        m.startMatchButton = Go("StartMatch", panel);
        m.selectionSprite = Go("Selection", panel, typeof(UISprite));
        m.comboNameDisplayer = Add<Text>("ComboName", panel);
        m.inventoryRemainingCombos = Add<Text>("Remaining", panel);
        m.colorforSelected = new Color32(255, 200, 0, 255);
        m.player1 = Go("PreviewPlayer", root, typeof(Animator)).transform;
        // The preview enemy stands 3 units along z from the preview player.
        m.player2 = At(Go("PreviewEnemy", root, typeof(Animator)), 0f, 0f, 3f).transform;
        m.player1.GetComponent<Animator>().clipLength = 1.5f;
        m.cameraObject = Go("PreviewCamera", root).transform;

        // The tutorial shares the menu's combo container and uses the inventory panel as its item
        // container.
        ComboTutorialManager t = Add<ComboTutorialManager>("ComboTutorial", root);
        m.combosTutorialManager = t.gameObject;
        t.combosContainer = m.combosContainer;
        t.addButton = Go("Add", panel, typeof(TweenScale));
        t.removeButton = Go("Remove", panel);
        t.itemsContainer = m.myInventory;
        t.priceDisplayer = Go("Price", panel, typeof(Text));
        // The price label shows GameConstants.CombosPrice as text, "100" with the value given
        // there.
        t.priceDisplayer.GetComponent<Text>().text = "" + GameConstants.CombosPrice;
        t.tutorialPanel = Go("TutorialPanel", t.gameObject);
        t.originToMoveTo = panel;
        t.combosPointer = Go("CombosPointer", t.gameObject);
        t.addPointer = Go("AddPointer", t.gameObject);
        t.inventoryPointer = Go("InventoryPointer", t.gameObject);
        t.descriptionText = Add<Text>("Description", t.tutorialPanel);
        return root;
    }

    /// <summary>
    /// The main menu: the shared container, then the daily challenge and sudden-death prefabs, then
    /// the menu player.
    /// </summary>
    static void MainMenu()
    {
        Container();
        DailyChallengeScript daily = Prefab(new GameObject("DailyChallenge", typeof(DailyChallengeScript))).GetComponent<DailyChallengeScript>();
        daily.dailyChallengeButton = Go("PlayButton", daily.gameObject, typeof(BoxCollider), typeof(UIButton));
        daily.remainingTime = Add<UILabel>("RemainingTime", daily.gameObject);

        SuddenDeathTournamentScript s = Prefab(new GameObject("SuddenDeath", typeof(SuddenDeathTournamentScript))).GetComponent<SuddenDeathTournamentScript>();
        // Eight flags, as many as GameConstants.suddenDeathTotalMatches; every flag has a Frame
        // sprite as its child.
        s.flags = Enumerable.Range(1, 8).Select(i =>
        {
            UISprite flag = Add<UISprite>("Flag" + i, s.gameObject);
            Go("Frame", flag.gameObject, typeof(UISprite));
            return flag;
        }).ToArray();
        // Locked1 to Locked8, one for each flag.
        s.locked = Children("Locked", s.gameObject, 8);
        s.playerNames = Enumerable.Range(1, 8).Select(i => Go("Name" + i, s.gameObject, typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>()).ToArray();
        s.message = Go("Message", s.gameObject, typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>();
        s.totalKOTeamsLabel = Add<UILabel>("KOCount", s.gameObject);
        s.cup = Go("Cup", s.gameObject);
        s.nextBtn = Go("Next", s.gameObject);
        s.arrow = Go("Arrow", s.gameObject);

        // Both scripts get the same ten MenuWrestler children, one as a List and one as an array.
        GameObject menuPlayer = Tag(Go("Player_Menu", null, typeof(PlayerInstantiationScript), typeof(SetupMyPlayerScript)), "MenuPlayer");
        GameObject[] models = Children("MenuWrestler", menuPlayer, 10);
        menuPlayer.GetComponent<PlayerInstantiationScript>().Players = models.ToList();
        menuPlayer.GetComponent<SetupMyPlayerScript>().Players = models;
    }

    /// <summary>
    /// The match scene: managers, fighter, enemy, substitute, HUD, controls, camera and effects,
    /// with the spawners built last.
    /// </summary>
    static void Match()
    {
        Container();
        LevelManager level = Add<LevelManager>("LevelManager", null);
        Add<ClickManager>("ClickManager", null);
        Add<TutorialMenuManager>("TutorialManager", null);
        SoundEffectManager sfx = Add<SoundEffectManager>("SoundEffects", null);
        sfx.source = Sound(sfx.gameObject);
        sfx.pinSoundClip = Clip("pin");
        sfx.bellSoundClip = Clip("bell");

        // The fighter: its Animator and scripts on the root, the team's wrestler models below.
        GameObject fighter = Tag(Go("Player", null, typeof(Animator), typeof(CharacterController), typeof(playerCombat), typeof(playerAnimation), typeof(playerMovement)), "MainPlayer");
        playerAnimation anim = fighter.GetComponent<playerAnimation>();
        // The fighter's animation script drives the Animator on its own root.
        anim.animator = fighter.GetComponent<Animator>();
        anim.animator.clipLength = 0.8f;
        anim.avatars = new[] { new Avatar { name = "Avatar1" }, new Avatar { name = "Avatar2" } };
        fighter.GetComponent<playerMovement>().controller = fighter.GetComponent<CharacterController>();
        // The fighter is both the current and the primary player when the match begins.
        level.currentPlayer = level.priPlayer = fighter;
        // Model1 and Model2 are tagged MyPlayer. Model2 starts off, so only the first model is
        // active.
        level.Players = Children("Model", fighter, 2);
        foreach (GameObject model in level.Players) Tag(model, "MyPlayer");
        Off(level.Players[1]);
        // The tag spelling "PlayerCamerFocus" is the exact string that gets stored.
        Tag(Go("CameraFocus", fighter), "PlayerCamerFocus");
        // The weapon trigger is a child of the fighter; its own BoxCollider is assigned to
        // colliderThis.
        ChairController chair = Tag(Go("PlayerCollider", fighter, typeof(BoxCollider), typeof(ChairController)), "PlayerCollider").GetComponent<ChairController>();
        chair.colliderThis = chair.GetComponent<BoxCollider>();
        // The chair sits at x 1.5 and the table at x -3. Their "Chair" and "Table" tags are what
        // ChairController's trigger checks look for.
        level.pickupItems = new[] { Tag(At(Go("Chair", null, typeof(BoxCollider)), 1.5f, 0f, 0f), "Chair"), Tag(At(Go("Table", null, typeof(BoxCollider)), -3f, 0f, 0f), "Table") };

        // The enemy stands 1.5 units along z from the fighter and is tagged "OponentTeam", spelled
        // as it stands.
        GameObject enemy = Tag(At(Go("Enemy", null, typeof(Animator), typeof(BoxCollider), typeof(AiScript), typeof(AiAnimation), typeof(AiWeaponController)), 0f, 0f, 1.5f), "OponentTeam");
        enemy.GetComponent<AiAnimation>().animator = enemy.GetComponent<Animator>();
        // The enemy's own BoxCollider is the collider that AiWeaponController switches on and off.
        enemy.GetComponent<AiWeaponController>().weaponCollider = enemy.GetComponent<BoxCollider>();

        // The partner waiting outside the ring and the points where fighters leave and enter.
        SubstitutePlayerManager partner = Tag(At(Go("SubstitutePlayer", null, typeof(SubstitutePlayerManager)), -6f, 0f, -6f), "SubstitutePlayer").GetComponent<SubstitutePlayerManager>();
        // Partner1 and Partner2; unlike the fighter's models, here the first one starts off.
        partner.Players = Children("Partner", partner.gameObject, 2);
        Off(partner.Players[0]);
        partner.subPositioner = Go("SubPositioner", null);
        // The substitute corner is at (-4, 0, -4) and the entry point at (-3, 0, -3), both on the
        // way from the partner at (-6, 0, -6) toward the ring.
        partner.subCorner = At(Go("SubCorner", null), -4f, 0f, -4f).transform;
        partner.incomingPoint = At(Go("IncomingPoint", null), -3f, 0f, -3f).transform;
        // The wall is put on layer 8.
        Tag(Go("Wall", null), "wall").layer = 8;

        HUDMenu h = Add<HUDMenu>("HUD", null);
        GameObject hud = h.gameObject;
        h.enemyLifeBar = Add<UISlider>("EnemyLife", hud);
        h.playerLifeBar = Add<UISlider>("PlayerLife", hud);
        h.enemySBar = Add<UISlider>("EnemyStamina", hud);
        h.playerSBar = Add<UISlider>("PlayerStamina", hud);
        h.playerComboBar = Add<UISlider>("ComboBar", hud);
        h.playerComboCircle = Add<UISprite>("ComboCircle", hud);
        // The combo circle starts empty, in step with GameConstants.playerComboStamina starting at
        // 0.
        h.playerComboCircle.fillAmount = 0f;
        h.playerComboRemaining = Add<UILabel>("CombosRemaining", hud);
        h.RoundTime = Go("RoundTime", hud, typeof(UILabel), typeof(TweenScale)).GetComponent<UILabel>();
        h.enemyNameLabel = Add<UILabel>("EnemyName", hud);
        h.playerNameLabel = Add<UILabel>("PlayerName", hud);
        h.roundNumberHUDLabel = Add<UILabel>("Round", hud);
        h.enemyFlag = Add<UISprite>("EnemyFlag", hud);
        h.userFlag = Add<UISprite>("PlayerFlag", hud);
        h.ownFace1 = Add<UISprite>("OwnFace1", hud);
        h.ownFace2 = Add<UISprite>("OwnFace2", hud);
        h.oppFace1 = Add<UISprite>("OppFace1", hud);
        h.oppFace2 = Add<UISprite>("OppFace2", hud);
        // The referee starts hidden with sprite "Referee_1". Its TweenScale is the UITweener that
        // CameraScript.enableTweenerOnTargets switches on, since it is the camera's only target.
        h.referee = Off(Go("Referee", hud, typeof(UISprite), typeof(TweenScale))).GetComponent<UISprite>();
        h.referee.spriteName = "Referee_1";
        h.weaponArrow = Go("WeaponArrow", hud);
        h.playerHeart = Go("Heart", hud, typeof(TweenScale));
        h.energyGainBtn = Go("EnergyButton", hud, typeof(TweenColor));
        h.staminaGainBtn = Go("StaminaButton", hud, typeof(TweenColor));
        h.totalCoinsWidget = Go("CoinsWidget", hud);
        h.totalCoinsLabel = Add<UILabel>("Coins", h.totalCoinsWidget);
        h.roundUpLabel = Off(Go("TimesUp", hud));
        // The time's-up label starts both inactive and scaled to zero.
        h.roundUpLabel.transform.localScale = Vector3.zero;
        h.ComboStamina = new GameObject[0];
        // The energy and stamina panels both start 151 units along x.
        h.energyWidget = At(Go("EnergyPanel", hud), 151f, 0f, 0f);
        h.staminaWidget = At(Go("StaminaPanel", hud), 151f, 0f, 0f);
        h.continueButtonWidget = Go("ContinueButton", hud);
        // The pin counter starts hidden.
        h.pinCounter = Off(Go("PinCounter", hud, typeof(UILabel))).GetComponent<UILabel>();
        h.enemySubstituteButton = Go("EnemySubstitutes", hud);
        // EnemySub1 and EnemySub2, each given Face and Life sprites below.
        h.enemySubButtons = Children("EnemySub", h.enemySubstituteButton, 2);
        foreach (GameObject button in h.enemySubButtons)
        {
            Go("Face", button, typeof(UISprite));
            Go("Life", button, typeof(UISprite));
        }
        Tag(Go("Joystick", hud), "Joystick");

        // The action buttons; each substitute button is named by the fighter it brings in.
        ActionSwipeListener a = Add<ActionSwipeListener>("Controls", null);
        a.comboButton = Go("ComboButton", a.gameObject);
        a.defendButton = Go("BlockButton", a.gameObject);
        a.substituteButton = Go("SubstituteButtons", a.gameObject);
        // With an empty name the two buttons are called "1" and "2", so `click 1 METHOD` reaches
        // the first of them.
        GameObject[] subButtons = Children("", a.substituteButton, 2);
        // The faces and the life sprites are filled in button order, so index 0 of each array
        // belongs to button "1".
        a.subAvatar = subButtons.Select(b => Add<UISprite>("Face", b)).ToArray();
        a.subProgress = subButtons.Select(b => Add<UISprite>("Life", b)).ToArray();
        foreach (GameObject b in subButtons) b.AddComponent<UIButton>();
        a.ActionSwipeButtons = Go("SwipeArea", a.gameObject);
        a.ActionButtons = Go("ActionButtons", a.gameObject);

        Tag(Go("MovementFocus", null, typeof(MovementCameraFocus)), "MovementFocus");
        // Tagged "MainCamera" with its own CameraScript.
        CameraScript cam = Tag(Go("MainCamera", null, typeof(Camera), typeof(CameraScript)), "MainCamera").GetComponent<CameraScript>();
        cam.targets = new[] { h.referee.gameObject };

        InGameEffectsMenuManager fx = Add<InGameEffectsMenuManager>("Effects", null);
        // All three blood overlays start off.
        fx.ownPlayerBlood = Off(Go("OwnBlood", fx.gameObject, typeof(UISprite)));
        fx.opponentPlayerBlood = Off(Go("OpponentBlood", fx.gameObject, typeof(UISprite)));
        fx.ownPlayerLowPowerBlood = Off(Go("LowPower", fx.gameObject, typeof(UISprite)));

        // Spawners last: their Awake needs the container, the level and the enemy substitute slot.
        Tag(Go("EnemySubstitute", null, typeof(SubstituteEnemyManager)), "SubstituteEnemy").GetComponent<SubstituteEnemyManager>().ownPlayers = new GameObject[2];
        // One spawner is a child of the enemy; the other waits under the entrance point at (6, 0,
        // 6).
        Go("PlayerEnemyIA", enemy, typeof(Animator), typeof(SecondaryEnemyInstantiationScript));
        Go("SecondaryEnemy", Tag(At(Go("EnemyEntrance", null), 6f, 0f, 6f), "EntrancePlayers"), typeof(Animator), typeof(SecondaryEnemyInstantiationScript));
    }

    /// <summary>The corner combo demo: the first corner is within the player's reach, the second is not.</summary>
    static void CornerCombo()
    {
        // The player stays at the origin because At is never applied to it.
        distanceFind d = Add<distanceFind>("Player", null);
        d.playerAnim = d.gameObject.AddComponent<Animator>();
        GameObject enemy = At(Go("Enemy", null, typeof(Animator)), 0f, 0f, 2f);
        d.player2 = enemy.transform;
        d.enemyAnim = enemy.GetComponent<Animator>();
        d.objB = enemy;
        // The enemy is 2 units away, more than the 0.8 to keep.
        d.distanceToMaintain = 0.8f;
        d.origin = Go("Origin", null);
        // Corner1 is 1.0 from the origin (the square root of 0.36 + 0.64), and Corner2 is about
        // 5.66 away (4 times the square root of 2).
        d.Corners = new[] { At(Go("Corner1", null), 0.6f, 0f, 0.8f), At(Go("Corner2", null), 4f, 0f, 4f) };
        d.cameraObject = Go("Camera", null).transform;
    }
}
