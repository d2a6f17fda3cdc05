/*
 * Tests the Wrestling_Match scene through the host's text commands: load, set, click, wait, mouse
 * and pref. They then read back HUD widgets, Animator parameters and GameConstants statics. Each
 * test starts from the base class's reset state, so a static written in a test body before "load"
 * is what the scene starts with. Attack numbers are read from the Player's Animator parameter.
 * Combo tests either save combo slots as prefs or buy combos in the menu, and then pass through
 * the combo menu's StartMatch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// Falls back to -1 when the Player's Animator gives no AttackNum value, so tests can tell "no
    /// attack yet" from attack 0.
    /// </summary>
    static float Attack { get { return (float)(Param("Player", "AttackNum") ?? -1f); } }

    /// <summary>Combos saved in the slots are rebuilt by the combo menu, and Start Match hands them to the match.</summary>
    static void StartMatchWithCombos(int counts, params int[] combos)
    {
        // Each combo goes into its own slot, Combo_0 upward, as JSON; for example (1, 3, 5, 7)
        // writes slots 0–2 with comboNumber 3, 5 and 7, each with counts 1. The prefs go in
        // through OpenCombos, after the tutorial flag and before the menu opens, so the menu reads
        // them when it is built.
        OpenCombos(combos.Select((combo, i) => "pref Combo_" + i + " {\"comboNumber\":" + combo + ",\"counts\":" + counts + "}").ToArray());
        Run("click " + Menu + " StartMatch", "wait 0.2");
    }

    [Fact]
    public void HudShowsTheMatch()
    {
        // The set commands come after the load, so they replace whatever the scene started with.
        Run("load Wrestling_Match", "set GameConstants.playerStamina 40", "set GameConstants.playerLife 45", "wait 0.1");
        Assert.Equal("flag_2", Get<UISprite>("EnemyFlag").spriteName);
        Assert.Equal("flag_1", Get<UISprite>("PlayerFlag").spriteName);
        Assert.Equal("Wrestler 2", Get<UILabel>("EnemyName").text);
        Assert.Equal("Player", Get<UILabel>("PlayerName").text);
        Assert.Equal("w_1", Get<UISprite>("OwnFace1").spriteName);
        Assert.Equal("w_2", Get<UISprite>("OppFace1").spriteName);
        Assert.Equal("1 /3", Get<UILabel>("Round").text);
        Assert.Equal("60", Get<UILabel>("RoundTime").text);
        Assert.Equal("0", Get<UILabel>("CombosRemaining").text);
        // The sliders show a fraction: stamina 40 reads 0.4 at once.
        Assert.Equal(0.4f, Get<UISlider>("PlayerStamina").value, 3);
        // Life 45 still shows full here and only reads 0.45 after the next half second, so the
        // test expects this slider to catch up over time.
        Assert.Equal(1f, Get<UISlider>("PlayerLife").value);
        float meter = Get<UISlider>("ComboBar").value;
        Run("wait 0.5");
        Assert.Equal(0.45f, Get<UISlider>("PlayerLife").value, 3);
        // The meter is sampled before the wait, and the test expects it to have risen by 15 ×
        // 0.004 = 0.06 over the half second.
        Assert.Equal(meter + 15 * 0.004f, Get<UISlider>("ComboBar").value, 3);
    }

    [Fact]
    public void HudFlashesTheClockLowStaminaLowLifeAndTheWeaponArrowAndNumbersSuddenDeathRounds()
    {
        // The mode is set before the load, so the scene builds in sudden death and the round label
        // has no "/3" total.
        Run("set GameConstants.mode SUDDEN_DEATH", "load Wrestling_Match", "wait 0.1");
        Assert.Equal("1", Get<UILabel>("Round").text);
        Assert.False(Get<TweenScale>("RoundTime").enabled);
        Assert.False(Get<TweenColor>("StaminaButton").enabled);
        Assert.False(Find("WeaponArrow").activeSelf);
        // Each value here is meant to trip one warning: 9 seconds left for the clock, stamina 40,
        // life 20, and the weapon flag for the arrow.
        Run("set LevelManager.currentSecond 9", "set GameConstants.playerStamina 40", "set GameConstants.playerLife 20",
            "set GameConstants.canAttackWithWeapon true", "wait 0.1");
        Assert.True(Get<TweenScale>("RoundTime").enabled);
        Assert.True(Get<TweenScale>("Heart").enabled);
        Assert.True(Get<TweenColor>("StaminaButton").enabled);
        Assert.True(Get<TweenColor>("EnergyButton").enabled);
        Assert.True(Find("WeaponArrow").activeSelf);
    }

    [Fact]
    public void PinCountHidesTheControlsCountsOneTwoThreeAndRingsTheBell()
    {
        Run("load Wrestling_Match", "wait 0.2", "click HUD StartCountdown");
        Assert.False(Find("ActionButtons").activeSelf);
        Assert.False(Find("Joystick").activeSelf);
        Assert.True(Find("Referee").activeSelf);
        // Nothing counts until about two seconds in: the counter is still hidden at 1.9 s and
        // reads "1" with the pin sound at 2.1 s.
        Run("wait 1.9");
        Assert.False(Find("PinCounter").activeSelf);
        Run("wait 0.2");
        Assert.Equal("1", Get<UILabel>("PinCounter").text);
        Assert.Contains("Sound: pin", Printed);
        Run("wait 1");
        Assert.Equal("2", Get<UILabel>("PinCounter").text);
        Run("wait 1");
        // On "3" the referee sprite changes as well, and one second later the counter hides and
        // the bell sounds.
        Assert.Equal("3", Get<UILabel>("PinCounter").text);
        Assert.Equal("Referee_2", Get<UISprite>("Referee").spriteName);
        Run("wait 1");
        Assert.False(Find("PinCounter").activeSelf);
        Assert.Contains("Sound: bell", Printed);
    }

    [Fact]
    public void ASecondPinCountDoesNotRingTheBellAgain()
    {
        // Each countdown gets 5.5 s, which is more than the roughly 4 s the previous test needs to
        // reach the bell.
        Run("load Wrestling_Match", "wait 0.2", "click HUD StartCountdown", "wait 5.5", "click HUD StartCountdown", "wait 5.5");
        // Splitting on a text gives one more piece than it has occurrences, hence the -1; two pin
        // sounds are expected but only one bell.
        Assert.Equal(2, Printed.Split("Sound: pin").Length - 1);
        Assert.Equal(1, Printed.Split("Sound: bell").Length - 1);
    }

    [Fact]
    public void BuyingEnergyPausesTakesTheCoinsAndGivesTheLifeBack()
    {
        // Clicking the gain button pauses the game, yet the panel still slides to x 0 within 1.1 s
        // of waits.
        Run("load Wrestling_Match", "set GameConstants.playerLife 20", "click HUD energyGainButtonClicked");
        Assert.Equal(0f, Time.timeScale);
        Run("wait 1.1");
        Assert.Equal(0f, Find("EnergyPanel").transform.localPosition.x, 3);
        Run("click HUD energyBuyButton");
        // Buying resumes play and restores life to 100, and the panel slides back out to x 151.
        Assert.Equal(450, GameConstants.getCoins());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(100f, GameConstants.playerLife);
        Run("wait 1.1");
        Assert.Equal(151f, Find("EnergyPanel").transform.localPosition.x, 3);
    }

    [Fact]
    public void StaminaIsBoughtOnceThenTooFewCoinsShowTheShortfallAndContinueResumes()
    {
        // With 70 coins the first stamina purchase leaves 20, so it costs 50 here.
        Run("pref Coins 70", "load Wrestling_Match", "set GameConstants.playerStamina 30", "click HUD staminaGainButtonClicked", "click HUD staminaBuyButton");
        Assert.Equal(20, GameConstants.getCoins());
        Assert.Equal(100f, GameConstants.playerStamina);
        Run("set GameConstants.playerStamina 30", "click HUD staminaGainButtonClicked", "click HUD staminaBuyButton");
        // On the second try 20 coins are left against a price of 50, so the dialog shows the
        // shortfall 30. Stamina stays 30 and the game stays paused until Continue.
        Assert.Equal("InSufficient Coins 30", Get<UILabel>("InsufficientAmountDialog(Clone)/Description").text);
        Assert.Equal(30f, GameConstants.playerStamina);
        Assert.Equal(0f, Time.timeScale);
        Run("click HUD continueButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find("ContinueButton").activeSelf);
    }

    [Fact]
    public void TimesUpBannerHidesWhenItsAnimationEnds()
    {
        // The banner is visible at 0.5 s and gone by 0.8 s.
        Run("load Wrestling_Match", "click HUD playTimesUpAnimation", "wait 0.5");
        Assert.True(Find("TimesUp").activeSelf);
        Run("wait 0.3");
        Assert.False(Find("TimesUp").activeSelf);
    }

    [Theory]
    [InlineData("Button_Jab_Cross", 1, 4)]
    [InlineData("ButtonUpperCut_Left_Right", 2, 3)]
    [InlineData("ButtonHook_Left_Right", 0, 5)]
    [InlineData("Button_DoublePunch", 6, 6)]
    public void EachPunchButtonPlaysAnAttackOfItsType(string button, int one, int other)
    {
        // Each button may play either of two attack numbers, so the assertion accepts both; the
        // attack flag must clear within 0.8 s.
        Run("load Wrestling_Match", "wait 0.2", "click Controls " + button);
        Assert.True(Attack == one || Attack == other);
        Assert.True((bool)Param("Player", "attack"));
        Run("wait 0.8");
        Assert.False((bool)Param("Player", "attack"));
    }

    [Fact]
    public void OneAttackIsAllowedUntilTheClipAndTheCooldownAreOver()
    {
        // The attack ratio is set before the load. The jab right after the double punch is refused
        // and attack 6 stays. A jab after 1 s is still refused, and only one after 2 s plays.
        Run("set GameConstants.playerAttackRatio 2", "load Wrestling_Match", "wait 0.2", "click Controls Button_DoublePunch", "click Controls Button_Jab_Cross");
        Assert.Equal(6f, Attack);
        Run("wait 1", "click Controls Button_Jab_Cross");
        Assert.Equal(6f, Attack);
        Run("wait 1", "click Controls Button_Jab_Cross");
        Assert.NotEqual(6f, Attack);
    }

    [Theory]
    [InlineData("Chair", 10)]
    [InlineData("Table", 11)]
    public void AWeaponInReachIsTakenUpAndStruckWithAfterSevenTenthsUntilTheTriggerLeavesIt(string weapon, int attack)
    {
        // Entering the weapon's trigger raises the arrow. The punch button then takes the weapon
        // under Player at once but plays no attack for 0.7 s.
        Run("load Wrestling_Match", "wait 0.2", "click PlayerCollider OnTriggerEnter " + weapon, "wait 0.1");
        Assert.True(Find("WeaponArrow").activeSelf);
        Run("click Controls PunchesButton");
        Assert.Equal("Player", Find(weapon).transform.parent.name);
        Assert.Equal(-1f, Attack);
        Run("wait 0.7");
        Assert.Equal(attack, Attack);
        // After the trigger is left, the same button plays an ordinary attack in 0–6 and the arrow
        // is gone.
        Run("wait 1", "click PlayerCollider OnTriggerExit " + weapon, "wait 0.1", "click Controls PunchesButton");
        Assert.False(Find("WeaponArrow").activeSelf);
        Assert.InRange(Attack, 0f, 6f);
    }

    [Fact]
    public void ATagAfterAWeaponStrikeCompletes()
    {
        // The 1.6 s wait covers the 0.7 s delay and the strike, and the tag then gets 9.5 s to
        // finish.
        Run("load Wrestling_Match", "wait 0.2", "click PlayerCollider OnTriggerEnter Chair", "click Controls PunchesButton", "wait 1.6",
            "click Controls Substitute 2", "click Controls substitutionReleased", "wait 9.5");
        Assert.Equal(2, GameConstants.CurrentActivePlayer);
        Assert.True(Find("ActionButtons").activeSelf);
    }

    [Fact]
    public void InTheTutorialThePunchButtonTeachesJabThenSwipeThenUppercut()
    {
        Run("set GameConstants.mode TUTORIAL", "load Wrestling_Match", "wait 0.2");
        // In the tutorial, three presses spaced 1.4 s apart must play 1, then 4, then 2.
        foreach (int attack in new[] { 1, 4, 2 })
        {
            Run("click Controls PunchesButton");
            Assert.Equal(attack, Attack);
            Run("wait 1.4");
        }
    }

    [Theory]
    [InlineData("right", 50, 5, 5)]
    [InlineData("right", 5, 50, 3)]
    [InlineData("left", 50, 5, 4)]
    [InlineData("left", 5, 50, 2)]
    public void ASwipeAlongItsLongerAxisPlaysThatSwipe(string side, int x, int y, int attack)
    {
        // The swipe runs from (100,100) to (100+x,100+y), and the longer axis picks the attack.
        // For example, right with x 50 and y 5 is horizontal and gives 5, while left with x 5 and
        // y 50 is vertical and gives 2.
        Run("load Wrestling_Match", "wait 0.2", "mouse 100 100", "click Controls " + side + "EndSwipePressed",
            "mouse " + (100 + x) + " " + (100 + y), "click Controls " + side + "EndSwipeReleased");
        Assert.Equal(attack, Attack);
    }

    [Theory]
    [InlineData("right", 0)]
    [InlineData("left", 1)]
    public void ATapPunchesAfterTwoTenthsAndASecondTapDoublePunchesInstead(string side, int single)
    {
        string[] tap = { "click Controls " + side + "EndSwipePressed", "click Controls " + side + "EndSwipeReleased" };
        // Press and release happen at the same mouse point, so each pair is a tap with no swipe
        // length.
        Run("load Wrestling_Match", "wait 0.2", "mouse 100 104");
        Run(tap);
        // A single tap plays nothing at once and its punch (0 right, 1 left) comes 0.2 s later.
        Assert.Equal(-1f, Attack);
        Run("wait 0.2");
        Assert.Equal(single, Attack);
        Run("wait 1.5");
        Run(tap);
        Run(tap);
        // Two taps in a row give the double punch 6 straight away, and it is still 6 after 0.3 s,
        // so no delayed single punch replaces it.
        Assert.Equal(6f, Attack);
        Run("wait 0.3");
        Assert.Equal(6f, Attack);
    }

    [Fact]
    public void TheBlockHoldsUntilMorePunchesThanAllowedAreAbsorbed()
    {
        Run("load Wrestling_Match", "wait 0.2", "click Controls blockPressed");
        Assert.True((bool)Param("Player", "block_1"));
        // Three absorbed punches keep the fighter covered; four break the block, raising block_3
        // and clearing isCovered.
        Run("set playerAnimation.totalPunchDefended 3", "wait 0.1");
        Assert.True(playerAnimation.isCovered);
        Run("set playerAnimation.totalPunchDefended 4", "wait 0.1");
        Assert.True((bool)Param("Player", "block_3"));
        Assert.False(playerAnimation.isCovered);
    }

    [Fact]
    public void AFullMeterOffersTheComboWhichPlaysAndIsSpent()
    {
        // VERSUS is set before the menu opens, so StartMatch can lead into the match.
        OpenCombos("set MenuManager.subState VERSUS");
        // Combo 2 is bought first, after its preview, then combo 1.
        Buy(2, 1);
        Run("click " + Menu + " StartMatch", "wait 0.2");
        Assert.False(Find("ComboButton").activeSelf);
        // The button appears only once the combo meter is full.
        Run("set GameConstants.playerComboStamina 1", "wait 0.1");
        Assert.True(Find("ComboButton").activeSelf);
        Assert.Equal("2", Get<UILabel>("CombosRemaining").text);
        Run("click Controls AttackCombo", "wait 0.4");
        // The played combo's number is the attack number minus Attack_GetUp[0].
        int played = (int)Attack - GameConstants.Attack_GetUp[0];
        Assert.Contains(played, new[] { 1, 2 });
        Assert.Equal("1", Get<UILabel>("CombosRemaining").text);
        Run("set MenuManager.subState MAIN_MENU", "load MainMenu", "open ComboSelectionMenu");
        Assert.Equal("1 / 3", Label("Remaining"));
        // One of the two bought combos remains, and it is the other one: if 1 was played the
        // remaining item is named "2", and if 2 was played it is named "1".
        Assert.Equal("" + (3 - played), Find("Items").transform.GetChild(0).name);
    }

    [Theory]
    [InlineData("GameConstants.enemyLife 10", true)]
    [InlineData("GameConstants.isSubsituted true", true)]
    [InlineData("AiScript.enemyCurrentState breathing", true)]
    [InlineData("GameConstants.enemyLife 100", false)]
    public void TheComboButtonIsNotOffered(string setting, bool withCombo)
    {
        // The first three rows start with combo 3 saved once, so only the setting can hide the
        // button; the last row loads with no saved combos.
        if (withCombo) StartMatchWithCombos(1, 3);
        else Run("load Wrestling_Match");
        Run("set GameConstants.playerComboStamina 1", "set " + setting, "wait 0.2");
        Assert.False(Find("ComboButton").activeSelf);
    }

    [Fact]
    public void FromAfarTheFighterSprintsInBeforeTheComboAndSpendsTheOnePlayed()
    {
        StartMatchWithCombos(1, 3, 5, 7);
        // The enemy is moved 6 units away, well past the 1.8 bound checked below, so the fighter
        // has to close in before striking.
        Find("Enemy").transform.position = new Vector3(0f, 0f, 6f);
        Run("set GameConstants.playerComboStamina 1", "wait 0.1");
        // With this seed a second draw on arrival would pick another combo than the one played.
        UnityEngine.Random.InitState(2);
        Run("click Controls AttackCombo", "wait 0.4");
        // At 0.4 s the fighter is still sprinting and no combo has played.
        Assert.True(Get<playerMovement>("Player").sprint);
        Assert.Equal(-1f, Attack);
        Run("wait 1");
        Assert.False(Get<playerMovement>("Player").sprint);
        int played = (int)Attack - GameConstants.Attack_GetUp[0];
        // On arrival the fighter is within reach of the played combo: no closer than its attack
        // distance and no farther than 1.8.
        Assert.InRange(Get<playerMovement>("Player").distanceFromEnemy, GameConstants.Attacking_Distance_ComboGetup[played], 1.8f);
        // Only the combo that played is spent; for example, if 5 played, 3 and 7 stay selected in
        // their order.
        Assert.Equal(new[] { 3, 5, 7 }.Where(c => c != played), GameConstants.SelectedCombos);
    }

    [Fact]
    public void TagSubstitutionSwapsTheFightersOnTheTimeline()
    {
        // The base constructor has already reset the statics, so the partner's life of 40 is in
        // place when the scene loads.
        GameConstants.Players_Life[1] = 40f;
        Run("load Wrestling_Match", "wait 0.2");
        Assert.Equal(0.4f, Get<UISprite>("SubstituteButtons/2/Life").fillAmount, 3);
        // The substitute button stays disabled for the first 10 seconds.
        Assert.False(Get<UIButton>("SubstituteButtons/2").isEnabled);
        Run("wait 10");
        Assert.True(Get<UIButton>("SubstituteButtons/2").isEnabled);
        Run("click Controls Substitute 2", "click Controls substitutionReleased");
        Assert.False(Find("ActionButtons").activeSelf);
        // Faces swap as soon as the tag is released, before the models change.
        Assert.Equal("w_2", Get<UISprite>("OwnFace1").spriteName);
        Assert.Equal("w_1", Find("SubstituteButtons").transform.GetChild(1).GetChild(0).GetComponent<UISprite>().spriteName);
        Run("wait 3.1");
        Assert.True(Find("Model2").activeSelf);
        Assert.False(Find("Model1").activeSelf);
        Assert.True(Find("Partner1").activeSelf);
        // Once the models swap, at 3.1 s, the incoming fighter brings his stored life of 40 and
        // his own avatar.
        Assert.Equal(40f, GameConstants.playerLife);
        Assert.Equal("Avatar2", Get<Animator>("Player").avatar.name);
        Run("wait 3");
        // Control returns in stages: the active player and controller at 6.1 s, the joystick at
        // 7.1 s, and the action buttons at 9.1 s.
        Assert.Equal(2, GameConstants.CurrentActivePlayer);
        Assert.True(Get<CharacterController>("Player").enabled);
        Run("wait 1");
        Assert.True(Find("Joystick").activeSelf);
        Run("wait 2");
        Assert.True(Find("ActionButtons").activeSelf);
    }

    [Fact]
    public void AfterATagAFullMeterOffersTheComboAgain()
    {
        // Combo 3 is saved with counts 2 before the tag.
        StartMatchWithCombos(2, 3);
        Run("click Controls Substitute 2", "click Controls substitutionReleased", "wait 9.5");
        Assert.Equal("1", Get<UILabel>("CombosRemaining").text);
        Run("set GameConstants.playerComboStamina 1", "wait 0.1");
        Assert.True(Find("ComboButton").activeSelf);
    }

    [Fact]
    public void AFighterTaggedOutKeepsHisLifeForHisReturn()
    {
        Run("load Wrestling_Match", "wait 0.2", "set GameConstants.playerLife 60", "click Controls Substitute 2", "click Controls substitutionReleased");
        // The tagged-out fighter's tile, the second substitute, shows his life of 60 as 0.6.
        Assert.Equal(0.6f, Find("SubstituteButtons").transform.GetChild(1).GetChild(1).GetComponent<UISprite>().fillAmount, 3);
        // Tagging back, he returns with the same 60.
        Run("wait 9.5", "click Controls Substitute 1", "click Controls substitutionReleased", "wait 3.1");
        Assert.True(Find("Model1").activeSelf);
        Assert.Equal(60f, GameConstants.playerLife);
    }

    [Fact]
    public void EnemySubstituteButtonsShowEachEnemyAndTheSwap()
    {
        // The second waiting enemy starts at 60 life, which shows as 0.6 on EnemySub2.
        GameConstants.Enemies_Life[1] = 60f;
        Run("load Wrestling_Match");
        Assert.Equal("w_2", Get<UISprite>("EnemySub1/Face").spriteName);
        Assert.Equal("w_3", Get<UISprite>("EnemySub2/Face").spriteName);
        Assert.Equal(0.6f, Get<UISprite>("EnemySub2/Life").fillAmount, 3);
        // After the update, EnemySub2 shows w_2 at full life and the opponent face becomes w_3, so
        // the two swap places.
        Run("click HUD UpdateEnemySubs");
        Assert.Equal("w_2", Get<UISprite>("EnemySub2/Face").spriteName);
        Assert.Equal(1f, Get<UISprite>("EnemySub2/Life").fillAmount);
        Assert.Equal("w_3", Get<UISprite>("OppFace1").spriteName);
    }

    [Fact]
    public void PauseOpensThePauseMenuAndHidesTheJoystick()
    {
        Run("load Wrestling_Match", "wait 0.2", "click Controls pauseButtonClicked");
        Assert.True(Exists("PauseMenu(Clone)"));
        Assert.False(Find("Joystick").activeSelf);
    }

    [Fact]
    public void TheComboMenuOpenedInAMatchPausesItUntilBackAndItsCombosAreTheOnesSpent()
    {
        // Two combos are saved before the match, and the menu is opened from the HUD during it.
        Run("pref Combo_0 {\"comboNumber\":0,\"counts\":1}", "pref Combo_1 {\"comboNumber\":1,\"counts\":1}", "load Wrestling_Match", "wait 0.2",
            "click HUD ComboSelectionMenu");
        // Opening the menu pauses the match, and the preview models are hidden.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find("PreviewPlayer").activeSelf);
        // Buying still works while paused: the tile is tapped, its 1.5 s preview wait passes, and
        // the combo is bought.
        Buy(2);
        Run("click " + Menu + " BackButton", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Exists(Menu));
        // Three combos are counted, the two saved plus the one bought; after one is used the menu
        // shows "2 / 3".
        Assert.Equal("3", Get<UILabel>("CombosRemaining").text);
        Run("set GameConstants.playerComboStamina 1", "wait 0.1", "click Controls AttackCombo", "wait 0.4");
        Assert.Equal("2", Get<UILabel>("CombosRemaining").text);
        Run("click HUD ComboSelectionMenu");
        Assert.Equal("2 / 3", Label("Remaining"));
    }

    [Fact]
    public void HitFlashShowsFadesAndHidesAndASecondManagerRemovesItself()
    {
        // The flash shows after 0.2 s, is partly faded (alpha 0.55–0.95) at 0.6 s, and is hidden
        // by 1.1 s.
        Run("load Wrestling_Match", "click Effects displayOwnPlayerBoold");
        Assert.False(Find("OwnBlood").activeSelf);
        Run("wait 0.2");
        Assert.True(Find("OwnBlood").activeSelf);
        Run("wait 0.4");
        Assert.InRange(Get<UISprite>("OwnBlood").color.a, 0.55f, 0.95f);
        Run("wait 0.5");
        Assert.False(Find("OwnBlood").activeSelf);
        Run("click Effects displayOwnLowPowerSprite");
        Assert.True(Find("LowPower").activeSelf);
        Run("click Effects hideOwnLowPowerSprite");
        Assert.False(Find("LowPower").activeSelf);
        // A copied Effects object is expected to be destroyed within 0.1 s, leaving the original
        // as the instance.
        GameObject second = Object.Instantiate(Find("Effects"));
        Run("wait 0.1");
        Assert.True(second == null);
        Assert.True(InGameEffectsMenuManager.instance == Get<InGameEffectsMenuManager>("Effects"));
    }

    [Fact]
    public void TheCameraFollowsTheFocusAndCopiesItsYaw()
    {
        Run("load Wrestling_Match");
        // The player is moved directly; after one wait the focus should match his position and his
        // 90° yaw.
        Find("Player").transform.position = new Vector3(2f, 0f, 1f);
        Find("Player").transform.eulerAngles = new Vector3(0f, 90f, 0f);
        Run("wait 0.1");
        Assert.Equal(new Vector3(2f, 0f, 1f), Find("MovementFocus").transform.position);
        Assert.Equal(90f, Find("MovementFocus").transform.eulerAngles.y, 3);
    }

    [Fact]
    public void TheCameraHoldsItsYawWhileMovingAndStaysWhenTheFighterIsNotPlayer()
    {
        // While moving is set and no object is named Player, the focus stays at the origin with
        // yaw 0, though the camera focus is turned 90°.
        Run("load Wrestling_Match", "set playerMovement.moving true");
        Find("CameraFocus").transform.eulerAngles = new Vector3(0f, 90f, 0f);
        Find("Player").name = "Partner";
        Find("Partner").transform.position = new Vector3(2f, 0f, 1f);
        Run("wait 0.1");
        Assert.Equal(Vector3.zero, Find("MovementFocus").transform.position);
        Assert.Equal(0f, Find("MovementFocus").transform.eulerAngles.y);
    }

    [Fact]
    public void SecondaryEnemiesSpawnTheChosenWrestler()
    {
        // The secondary enemy choice is set before the load, so wrestler 5 fills the waiting slot.
        Run("set ControllerScript.secTeam2 5", "load Wrestling_Match");
        GameObject waiting = Get<SubstituteEnemyManager>("EnemySubstitute").ownPlayers[1];
        Assert.Equal("SecondaryEnemy", waiting.transform.parent.name);
        Assert.True(waiting.activeSelf);
        // The waiting wrestler stands 0.8 up under SecondaryEnemy. The sub enemy is the same
        // object GameConstants holds, and it sits inactive at height 0 under PlayerEnemyIA.
        Assert.Equal(0.8f, waiting.transform.localPosition.y, 3);
        Assert.Equal("Avatar5", waiting.GetComponent<Animator>().avatar.name);
        GameObject sub = LevelManager.instance.subEnemy;
        Assert.True(sub == GameConstants.subEnemy);
        Assert.False(sub.activeSelf);
        Assert.Equal("PlayerEnemyIA", sub.transform.parent.name);
        Assert.Equal(0f, sub.transform.localPosition.y);
    }

    [Fact]
    public void InTheTutorialTheSecondaryEnemyIsARandomWrestlerFromTheFourthOn()
    {
        // In the tutorial the choice of 1 is overridden, and the digits after "Avatar" must be
        // between 4 and 10.
        Run("set GameConstants.mode TUTORIAL", "set ControllerScript.secTeam2 1", "load Wrestling_Match");
        string avatar = Get<SubstituteEnemyManager>("EnemySubstitute").ownPlayers[1].GetComponent<Animator>().avatar.name;
        Assert.InRange(int.Parse(avatar.Substring("Avatar".Length)), 4, 10);
    }
}
