/*
 * Keeps the chosen team numbers as statics shared across scenes, turns a 1-based team number into
 * a flag name or a wrestler name, and loads the menu and match scenes by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Chosen teams (1-based) and scene loading.
/// </summary>
public class ControllerScript : MonoBehaviour
{
    /// <summary>
    /// All three are 1-based, in the range the lookups below accept.
    /// </summary>
    public static int team1 = 1, team2 = 2, secTeam2 = 3;

    // Placeholder values for teams 1..9.
    static string[] teamFlags = { "flag_1", "flag_2", "flag_3", "flag_4", "flag_5", "flag_6", "flag_7", "flag_8", "flag_9" };
    static string[] playerNames = { "Wrestler 1", "Wrestler 2", "Wrestler 3", "Wrestler 4", "Wrestler 5", "Wrestler 6", "Wrestler 7", "Wrestler 8", "Wrestler 9" };

    public static string getTeamNameInt(int n)
    {
        // Valid for n from 1 to 9: n = 1 gives the first entry, and 0 or 10 is out of range.
        return teamFlags[n - 1];
    }

    public static string getPlayerNameInt(int n)
    {
        return playerNames[n - 1];
    }

    public static void LoadMainMenuScene()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public static void LoadGamePlayScene()
    {
        SceneManager.LoadScene("Wrestling_Match");
    }
}
