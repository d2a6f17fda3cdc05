/*
 * Tests the main menu and the menus it opens: the combo shop and inventory, the combo tutorial,
 * the daily challenge, the sudden-death tournament and the shown wrestler. State is set up with
 * prefs and statics before "open", so each menu reads it as it is built. Results are then read
 * from widgets, prefs, GameConstants and the printed log.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// The number of inventory items, one child per distinct combo under Items.
    /// </summary>
    static int Items { get { return Find("Items").transform.childCount; } }

    /// <summary>
    /// The text is escaped, so it is matched literally, and each occurrence in the printed log is
    /// counted.
    /// </summary>
    int Count(string text) { return Regex.Matches(Printed, Regex.Escape(text)).Count; }

    static Vector3 At(string name) { return Find(name).transform.position; }

    static void PointsAt(string pointer)
    {
        // Exactly the named pointer must be active; the other two must be hidden.
        foreach (string p in new[] { "CombosPointer", "AddPointer", "InventoryPointer" }) Assert.Equal(p == pointer, Find(p).activeSelf);
    }

    [Fact]
    public void ComboMenuShowsNamesLocksSavedInventoryAndSelectsTheFirst()
    {
        // Completing level 3 unlocks five combos, so Combo5 can be tapped and Combo6 cannot. Slot
        // 0 holds combo 4, which shows as item "4" with the saved name.
        OpenCombos("pref 1_Level_3 1", "pref Combo_0 {\"comboNumber\":4,\"counts\":1,\"name\":\"C5\"}");
        Assert.Equal("C1", Label("Combo1/Label"));
        Assert.Equal("C15", Label("Combo15/Label"));
        Assert.True(Get<Button>("Combo5").interactable);
        Assert.False(Get<Button>("Combo6").interactable);
        Assert.Equal("Complete Level 3", Label("Lock6/Text"));
        Assert.Equal("C5", Get<InventoryItem>("Items/4").name.text);
        Assert.Equal("1 / 3", Label("Remaining"));
        Assert.Equal("Combo 1", Label("ComboName"));
        // On opening, the first tile is selected and tinted with the menu's selected color.
        Assert.Equal((Color)Get<ComboSelectionMenuManager>(Menu).colorforSelected, Get<Image>("Combo1").color);
    }

    [Fact]
    public void PreviewPlaysTheComboAtItsDistanceThenPutsTheModelsBack()
    {
        OpenCombos();
        Run("click " + Menu + " Attack 3");
        Assert.Equal(3f, (float)Param("PreviewPlayer", "AttackNum"));
        Assert.True((bool)Param("PreviewPlayer", "Attack_"));
        Assert.Equal(3f, (float)Param("PreviewEnemy", "ImpactNum"));
        Assert.True((bool)Param("PreviewEnemy", "Impact_"));
        // The preview models stand exactly the combo's attack distance apart.
        Assert.Equal(GameConstants.Attacking_Distance_ComboGetup[3], Vector3.Distance(At("PreviewPlayer"), At("PreviewEnemy")), 3);
        Run("wait 1.5");
        // After 1.5 s the preview ends and the player model is back at the origin.
        Assert.Equal(Vector3.zero, At("PreviewPlayer"));
    }

    [Fact]
    public void BuyingAComboTakesItsPriceAndAddsItToTheInventory()
    {
        OpenCombos("pref Coins 500");
        Buy(2);
        // Combo index 2 is the third tile, Combo3, which becomes untappable once owned.
        Assert.Equal(500 - GameConstants.CombosPrice, GameConstants.getCoins());
        Assert.Equal("C3", Get<InventoryItem>("Items/2").name.text);
        Assert.False(Get<Button>("Combo3").interactable);
        Assert.Equal("1 / 3", Label("Remaining"));
    }

    [Fact]
    public void BackSavesAndHandsOverTheCombosAndStartMatchLoadsTheMatch()
    {
        OpenCombos();
        Buy(2);
        // Back writes the bought combo to slot 0, empties slots 1–9 and returns to the main menu.
        Run("click " + Menu + " BackButton");
        Assert.Equal(2, JsonUtility.FromJson<ComboData>(GameConstants.GetCombo(0)).comboNumber);
        Assert.All(Enumerable.Range(1, 9), i => Assert.Equal("", GameConstants.GetCombo(i)));
        Assert.Equal(new[] { 2 }, GameConstants.SelectedCombos);
        Assert.Equal(2, Assert.Single(GameConstants.MyCombosData).comboNumber);
        Assert.True(Exists("MainMenu(Clone)"));
        Assert.False(Exists(Menu));

        // The second opening keeps combo 2, so the new purchase takes slot 1 and the selection
        // becomes 2 then 1.
        Run("set MenuManager.subState VERSUS", "open ComboSelectionMenu");
        Buy(1);
        Run("click " + Menu + " StartMatch");
        // The match scene must be loaded exactly once.
        Assert.Equal(1, Count("Scene loaded: Wrestling_Match"));
        Assert.Equal(new[] { 2, 1 }, GameConstants.SelectedCombos);
        Assert.Equal(1, JsonUtility.FromJson<ComboData>(GameConstants.GetCombo(1)).comboNumber);
    }

    [Fact]
    public void TutorialGuidesTheFirstOpeningOnly()
    {
        // No ComboTutorial pref is set, so the tutorial runs on this first opening.
        Run("load MainMenu", "open ComboSelectionMenu");
        PointsAt("CombosPointer");
        Run("click " + Menu + " Attack 0", "wait 0.5");
        // The panel stays hidden during the preview and returns by 1.7 s, pointing at the buy
        // button.
        Assert.False(Find("TutorialPanel").activeSelf);
        Run("wait 1.2");
        Assert.True(Find("TutorialPanel").activeSelf);
        PointsAt("AddPointer");
        Run("click " + Menu + " BuyCombo");
        PointsAt("InventoryPointer");
        Run("click ComboTutorial ExitTutorial");
        Assert.False(Find("ComboTutorial").activeSelf);
        // After exiting, a later opening shows no tutorial.
        Run("click " + Menu + " BackButton", "open ComboSelectionMenu");
        Assert.False(Find("ComboTutorial").activeSelf);
    }

    [Fact]
    public void PlayingTheDailyChallengeSavesTheDateAndOpensTheVersusMenu()
    {
        Run("load MainMenu", "open DailyChallenge");
        Assert.True(Get<BoxCollider>("PlayButton").enabled);
        Assert.Equal("new challenge available", Get<UILabel>("RemainingTime").text);
        // Both teams are zeroed first, so values in 1–9 afterwards show that the play button chose
        // them.
        Run("set ControllerScript.team2 0", "set ControllerScript.secTeam2 0", "click DailyChallenge(Clone) playDailyChallengeButton");
        // The saved date must fall within the last minute.
        Assert.InRange(DateTime.Parse(PlayerPrefs.GetString("PlayDate")), DateTime.Now.AddMinutes(-1), DateTime.Now);
        Assert.Equal(GameConstants.GameMode.DAILY_CHALLENGE, GameConstants.mode);
        Assert.InRange(ControllerScript.team2, 1, 9);
        Assert.InRange(ControllerScript.secTeam2, 1, 9);
        Assert.True(Exists("VersusMenu(Clone)"));
        Assert.False(Exists("DailyChallenge(Clone)"));
    }

    [Fact]
    public void TournamentShowsTheBracketAndNextOrBackLeaveIt()
    {
        Run("load MainMenu", "open SuddenDeath");
        Assert.Equal("flag_8", Get<UISprite>("Flag1").spriteName);
        Assert.Equal("Wrestler 1", Get<UILabel>("Name8").text);
        Assert.False(Find("Locked1").activeSelf);
        Assert.True(Find("Locked2").activeSelf);
        Assert.Equal(Color.yellow, Get<UISprite>("Flag1/Frame").color);
        Assert.Equal("ScaleTo", Get<iTween>("Flag1/Frame").method);
        Assert.Equal("knockout all teams.", Get<UILabel>("Message").text);
        Assert.Equal("0", Get<UILabel>("KOCount").text);
        Run("click SuddenDeath(Clone) nextButtonClicked");
        Assert.True(Exists("VersusMenu(Clone)"));
        Assert.False(Exists("SuddenDeath(Clone)"));
        Run("open SuddenDeath", "click SuddenDeath(Clone) backButtonClicked");
        Assert.True(Exists("CareerMenu(Clone)"));
    }

    [Theory]
    [InlineData(3, 3)]
    [InlineData(5, 1)]
    public void MenuShowsOnlyTheSelectedWrestlerOrWrestler1WhenLocked(int selected, int shown)
    {
        // Player_3 is the only wrestler pref set, so selecting 3 shows wrestler 3, while selecting
        // 5 falls back to wrestler 1.
        Run("pref SelectedPlayer " + selected, "pref Player_3 1", "load MainMenu");
        Assert.Equal(new[] { shown }, Enumerable.Range(1, 10).Where(i => Find("MenuWrestler" + i).activeSelf));
        Assert.Equal(new Vector3(0f, -0.22f, 0f), At("Player_Menu"));
    }

    // "1_Level_k" completed means levelsUnlocked k-1, floored at 1; CombosUnlock_AtLevel is 1,1,1,2,2,3,3,4,5,5,6...
    [Theory]
    [InlineData(1, 3, "Complete Level 2")]
    [InlineData(3, 5, "Complete Level 3")]
    [InlineData(6, 10, "Complete Level 6")]
    public void CombosOfCompletedLevelsAreUnlocked(int completed, int firstLocked, string lockText)
    {
        // Trace for completed 6: levelsUnlocked is 5, which covers the first ten entries
        // (1,1,1,2,2,3,3,4,5,5), so Combo11 is the first locked tile and its lock text shows entry
        // 6.
        OpenCombos("pref 1_Level_" + completed + " 1");
        for (int i = 0; i < 15; i++)
        {
            Assert.Equal(i < firstLocked, Get<Button>("Combo" + (i + 1)).interactable);
            Assert.Equal(i >= firstLocked, Find("Lock" + (i + 1)).activeSelf);
        }
        // Lock labels are numbered from 1, so the first locked index k shows on Lock(k+1).
        Assert.Equal(lockText, Label("Lock" + (firstLocked + 1) + "/Text"));
    }

    [Theory]
    [InlineData(1, new[] { 0, 0 }, "1 / 3")]
    [InlineData(3, new[] { 0, 1, 2, 3 }, "3 / 3")]
    [InlineData(5, new[] { 0, 1, 2, 3, 4 }, "4 / 4")]
    public void BuyingIsRefusedWhenOwnedOrFullAtTheLevelsAllowance(int completed, int[] combos, string label)
    {
        // The rows show the three refusal cases. At level 1 the second buy of combo 0 is refused
        // as owned. At level 3 the fourth buy is over the allowance of 3, and at level 5 the fifth
        // is over the allowance of 4.
        OpenCombos("pref Coins 1000", "pref 1_Level_" + completed + " 1");
        Buy(combos);
        // The label's first number is the count bought, and each purchase costs CombosPrice out of
        // the 1000 coins.
        int bought = int.Parse(label.Split(' ')[0]);
        Assert.Equal(1000 - bought * GameConstants.CombosPrice, GameConstants.getCoins());
        Assert.Equal(bought, Items);
        Assert.Equal(label, Label("Remaining"));
    }

    [Fact]
    public void TooFewCoinsOpensTheInsufficientAmountDialogOnceForTwoTries()
    {
        OpenCombos("pref Coins 99");
        // The second tap on the same tile is a repeat, so no preview runs; both buys fail with 99
        // coins.
        Buy(1, 1);
        Assert.Equal(1, Engine.Objects.Count(o => o.name == "InsufficientAmountDialog(Clone)"));
        // The dialog opens only once and shows the shortfall, the price minus 99.
        Assert.Equal("InSufficient Coins 1", Get<UILabel>("InsufficientAmountDialog(Clone)/Description").text);
        Assert.Equal(99, GameConstants.getCoins());
        Assert.Equal(0, Items);
    }

    [Fact]
    public void SlotWithCountsTwoIsReadBackAsOneItemAndSavedBackUnchanged()
    {
        // A slot with counts 2 is one item whose count label reads 2, and it fills two of the
        // three places.
        OpenCombos("pref Combo_0 {\"comboNumber\":1,\"counts\":2,\"name\":\"C2\"}");
        Assert.Equal(1, Items);
        Assert.Equal("2", Get<InventoryItem>("Items/1").counts.text);
        Assert.Equal("2 / 3", Label("Remaining"));
        Run("click " + Menu + " BackButton");
        ComboData saved = JsonUtility.FromJson<ComboData>(GameConstants.GetCombo(0));
        Assert.Equal(new[] { 1, 2 }, new[] { saved.comboNumber, saved.counts });
        // Saved back unchanged, and the combo is handed over twice.
        Assert.Equal(new[] { 1, 1 }, GameConstants.SelectedCombos);
    }

    [Fact]
    public void TapOnAnotherComboDuringAPreviewStopsItAndPutsTheModelsBack()
    {
        OpenCombos();
        // A tap during the first preview stops both models. AttackNum stays 3 and the player goes
        // back to the origin; only a second tap plays 5.
        Run("click " + Menu + " Attack 3", "wait 0.5", "click " + Menu + " Attack 5", "wait 0.2");
        Assert.True((bool)Param("PreviewPlayer", "ForceStop"));
        Assert.True((bool)Param("PreviewEnemy", "ForceStop"));
        Assert.Equal(3f, (float)Param("PreviewPlayer", "AttackNum"));
        Assert.Equal(Vector3.zero, At("PreviewPlayer"));
        Run("click " + Menu + " Attack 5");
        Assert.Equal(5f, (float)Param("PreviewPlayer", "AttackNum"));
    }

    [Theory]
    [InlineData(23 * 60 + 59, false, @"^Time Left: 00:00:5\d$")]
    [InlineData(24 * 60 + 1, true, "^new challenge available$")]
    public void DailyChallengeOpensADayAfterTheLastPlay(int minutesAgo, bool available, string shown)
    {
        // 23 h 59 min ago leaves under a minute, shown as 00:00:5x. 24 h 1 min ago is past the
        // day, so the challenge is available.
        Run("load MainMenu", "pref PlayDate " + DateTime.Now.AddMinutes(-minutesAgo), "open DailyChallenge");
        Assert.Equal(available, Get<BoxCollider>("PlayButton").enabled);
        Assert.Equal(available ? Color.white : Color.grey, Get<UIButton>("PlayButton").defaultColor);
        Assert.Matches(shown, Get<UILabel>("RemainingTime").text);
    }

    [Fact]
    public void ResetFlagMakesTheDailyChallengeAvailableAgain()
    {
        // A play date of now would lock the challenge, but the reset flag makes it available and
        // is cleared afterwards.
        Run("load MainMenu", "pref PlayDate " + DateTime.Now, "set SelectEnemyPlayerScript.resetDailyChallenge true", "open DailyChallenge");
        Assert.True(Get<BoxCollider>("PlayButton").enabled);
        Assert.False(SelectEnemyPlayerScript.resetDailyChallenge);
    }

    [Theory]
    [InlineData(3, 1, "knockout all teams.", false, 5)]
    [InlineData(9, 1, "congratulations!!! you win the tournament.", true, 0)]
    [InlineData(4, 0, "you are knocked out !!!", false, 4)]
    public void TournamentScreenShowsContinueWinOrKnockedOut(int match, int winner, string message, bool cup, int lockedSlots)
    {
        // KOCount is match - 1. Match 3 won keeps going with 5 locked slots. Match 9 won shows the
        // cup with none locked, and match 4 lost is knocked out with 4 locked.
        Run("load MainMenu", "pref suddenDeathMatchNumber " + match, "pref isSuddenMatchWinner " + winner, "open SuddenDeath");
        Assert.Equal(message, Get<UILabel>("Message").text);
        Assert.Equal(cup, Find("Cup").activeSelf);
        Assert.Equal("" + (match - 1), Get<UILabel>("KOCount").text);
        Assert.Equal(lockedSlots, Enumerable.Range(1, 8).Count(i => Find("Locked" + i).activeSelf));
    }

    [Theory]
    [InlineData(9, 1)]
    [InlineData(4, 0)]
    public void ResetDialogConfirmedAfterClosedOnesResetsTheTournamentOnce(int match, int winner)
    {
        // Both rows are a finished tournament, won at 9 or lost at 4, so Next asks to reset it.
        Run("load MainMenu", "pref suddenDeathMatchNumber " + match, "pref isSuddenMatchWinner " + winner, "open SuddenDeath",
            "click SuddenDeath(Clone) nextButtonClicked");
        Assert.True(Exists("AlertDialog(Clone)"));
        Run("click AlertDialog(Clone) closeButtonClicked");
        Assert.False(Exists("AlertDialog(Clone)"));
        // A second closed dialog, then the menu is left and opened again.
        Run("click SuddenDeath(Clone) nextButtonClicked", "click AlertDialog(Clone) closeButtonClicked",
            "click SuddenDeath(Clone) backButtonClicked", "open SuddenDeath");
        Run("click SuddenDeath(Clone) nextButtonClicked", "click AlertDialog(Clone) confirmButtonClicked");
        // Only the confirmed dialog's listener reports, once, although two dialogs were closed
        // first.
        Assert.Equal(1, Count("onclick Event recieved in button listener"));
        Assert.Equal(1, PlayerPrefs.GetInt("suddenDeathMatchNumber"));
        // The reset puts the match number back at 1 and loads MainMenu a second time, after the
        // load at the start.
        Assert.Equal(2, Count("Scene loaded: MainMenu"));
    }
}
