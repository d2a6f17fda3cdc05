using UnityEngine;

/// <summary>
/// Holds the prefabs that scripts instantiate.
/// </summary>
public class PrefabsContainer : MonoBehaviour
{
    public static PrefabsContainer instance;

    public GameObject[] Wrestlers;
    public GameObject VersusMenuPrefab, MainMenuPrefab, ComboSelectionMenu, PauseMenu, AlertDialogue, InsufficientAmountDialogue, InventoryComboItem;

    void Awake()
    {
        instance = this;
    }
}
