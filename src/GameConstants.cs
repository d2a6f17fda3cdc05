/*
 * Keeps the game's settings, lookup tables and live match state as static fields that scripts read
 * and write directly. The methods below keep progress in PlayerPrefs and return a default when a
 * key has never been saved. Fields such as canAttackWithWeapon and weaponEnabled act as flags
 * shared between the scene's scripts, ChairController among them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-wide settings, tables and match state; progress is saved through PlayerPrefs.
/// </summary>
public static class GameConstants
{
    public enum GameMode { NORMAL, TUTORIAL, DAILY_CHALLENGE, SUDDEN_DEATH }
    public static GameMode mode;

    // Tables below hold placeholder values.
    public static string[] Combos = {
        "Combo_1", "Combo_2", "Combo_3", "Combo_4", "Combo_5", "Combo_6", "Combo_7", "Combo_8",
        "Combo_9", "Combo_10", "Combo_11", "Combo_12", "Combo_13", "Combo_14", "Combo_15"
    };
    public static string[] ComboNames = {
        "Combo 1", "Combo 2", "Combo 3", "Combo 4", "Combo 5", "Combo 6", "Combo 7", "Combo 8",
        "Combo 9", "Combo 10", "Combo 11", "Combo 12", "Combo 13", "Combo 14", "Combo 15"
    };
    public static string[] ComboNamesAbreviations = {
        "C1", "C2", "C3", "C4", "C5", "C6", "C7", "C8", "C9", "C10", "C11", "C12", "C13", "C14", "C15"
    };
    /// <summary>
    /// Parallel to Combos: entry i is the level at which combo i unlocks, so Combo_9 unlocks at
    /// level 5.
    /// </summary>
    public static int[] CombosUnlock_AtLevel = { 1, 1, 1, 2, 2, 3, 3, 4, 5, 5, 6, 7, 8, 9, 10 };

    /// <summary>
    /// Each attack table is parallel to the distance table of the same kind, 7, 10 and 15 entries
    /// long: Attack_Combo[4] is 24 and is used at 1.5.
    /// </summary>
    public static int[] Attack_Simple = { 0, 1, 2, 3, 4, 5, 6 };
    public static int[] Attack_Combo = { 20, 21, 22, 23, 24, 25, 26, 27, 28, 29 };
    public static int[] Attack_GetUp = { 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44 };
    public static float[] Attacking_Distance_Simple = { 1.0f, 1.0f, 1.1f, 1.1f, 1.2f, 1.2f, 1.0f };
    public static float[] Attacking_Distance_Combo = { 1.2f, 1.3f, 1.4f, 1.2f, 1.5f, 1.3f, 1.6f, 1.4f, 1.2f, 1.5f };
    public static float[] Attacking_Distance_ComboGetup = {
        1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f
    };

    /// <summary>
    /// The chair and table attack numbers, 10 and 11, fall outside the ranges of the three attack
    /// tables.
    /// </summary>
    public static int Chair_Attack = 10;
    public static int Table_Attack = 11;

    public static int CombosPrice = 100;
    public static int TotalAllowedCombos = 4;
    public static int neededCoinsToBuyEnergy = 50;
    public static int neededCoinsToBuyStamina = 50;
    public static int totalPunchesDefendable = 3;
    public static float playerAttackRatio = 0.5f;
    public static int suddenDeathTotalMatches = 8;

    public static int TotalPlayers = 2;
    /// <summary>
    /// One life value per team member, two entries for TotalPlayers = 2.
    /// </summary>
    public static float[] Players_Life = { 100f, 100f };
    public static float[] Enemies_Life = { 100f, 100f };
    /// <summary>
    /// CurrentActivePlayer and Enemy_CurrentActive are 1-based team slots.
    /// </summary>
    public static int CurrentActivePlayer = 1;
    public static int SelectedSubstitute = 1;
    public static int Enemy_CurrentActive = 1;
    public static int Enemy_SelectedSubstitute = 2;
    public static float playerLife = 100f;
    public static float enemyLife = 100f;
    public static float playerStamina = 100f;
    public static float enemyStamina = 100f;
    public static float playerComboStamina = 0f;
    public static List<int> SelectedCombos = new List<int>();
    public static List<ComboData> MyCombosData = new List<ComboData>();
    public static int neededCoins;
    public static int suddenDeathMatchNumber = 1;
    public static int isSuddenMatchWinner = 1;
    public static GameObject subEnemy;

    public static bool canAttackWithWeapon, enemyInSubstitute, isSubsituted, weaponEnabled;
    public static bool attackingWithWeapon, isWeaponTable, EnemyComboStatus, substitueInProgress;
    public static bool inTutotialSubstitute, enemyCanAttackWithWeapon, enemyCalledTheAttack;
    public static bool enemyAttackingWithWeapon, canGetStamina, canGetEnergy, ComboCheck, ComboButtonClicked;

    public static int getCoins()
    {
        // A player who has never saved starts with 500 coins.
        return PlayerPrefs.GetInt("Coins", 500);
    }

    public static void updateCoins(int coins)
    {
        PlayerPrefs.SetInt("Coins", coins);
    }

    public static bool isItemUnlocked(string item)
    {
        // An item counts as unlocked only when its stored value is exactly 1.
        return PlayerPrefs.GetInt(item, 0) == 1;
    }

    public static void unlockItem(string item)
    {
        PlayerPrefs.SetInt(item, 1);
    }

    public static bool IsPlayerUnlocked(int n)
    {
        // Wrestler 1 is always unlocked; any other wrestler n needs the key "Player_n".
        return n == 1 || isItemUnlocked("Player_" + n);
    }

    public static string getPlayerName()
    {
        return PlayerPrefs.GetString("PlayerName", "Player");
    }

    public static void SelectCombo(int slot, string json)
    {
        // Each slot is kept under "Combo_" plus its number; GetCombo returns an empty string for a
        // slot never saved.
        PlayerPrefs.SetString("Combo_" + slot, json);
    }

    public static string GetCombo(int slot)
    {
        return PlayerPrefs.GetString("Combo_" + slot, "");
    }

    public static void LoadSuddenDeathTournament()
    {
        // Only the match number is restored, defaulting to 1; isSuddenMatchWinner is written to
        // PlayerPrefs by the reset below but not read back here.
        suddenDeathMatchNumber = PlayerPrefs.GetInt("suddenDeathMatchNumber", 1);
    }

    public static void SuddenDeathQuitAndResetStaticVariables()
    {
        // Resets both counters to 1 in memory and in PlayerPrefs.
        suddenDeathMatchNumber = 1;
        isSuddenMatchWinner = 1;
        PlayerPrefs.SetInt("suddenDeathMatchNumber", suddenDeathMatchNumber);
        PlayerPrefs.SetInt("isSuddenMatchWinner", isSuddenMatchWinner);
    }

    /// <summary>1-based wrestler of team slot i.</summary>
    public static int GetSelectedPlayer(int i)
    {
        // Slot 0 reads "SelectedPlayer" with a default of 1. Slot i reads "SelectedPlayer" plus (i
        // + 1) with a default of i + 1, so slot 1 reads "SelectedPlayer2" and defaults to 2.
        if (i == 0)
            return PlayerPrefs.GetInt("SelectedPlayer", 1);
        return PlayerPrefs.GetInt("SelectedPlayer" + (i + 1), i + 1);
    }

    /// <summary>0-based wrestler of enemy slot i.</summary>
    public static int GetSelectedEnemy(int i)
    {
        // Turns the 1-based team numbers into 0-based values: team2 = 2 gives 1 for slot 0, and
        // every other slot gives secTeam2 - 1, which is 2 by default.
        if (i == 0)
            return ControllerScript.team2 - 1;
        return ControllerScript.secTeam2 - 1;
    }
}
