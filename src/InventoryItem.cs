using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One combo in the combo menu's inventory.
/// </summary>
public class InventoryItem : MonoBehaviour
{
    public new Text name;
    public Text counts;
    public int comboNumber;
}
