/*
 * Two static enum fields hold a menu state and a sub-menu state, so any script can read them
 * without an instance.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public enum MenuState { MAIN_MENU, CAREER_MENU, COMBO_SELECTION }
    public static MenuState state;

    public enum SubMenuState { MAIN_MENU, VERSUS, GAME }
    public static SubMenuState subState;
}
