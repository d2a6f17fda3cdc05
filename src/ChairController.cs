using UnityEngine;

/// <summary>
/// Picks up, holds and drops the ring weapons (chair or table) for the current fighter.
/// </summary>
public class ChairController : MonoBehaviour
{
    public static ChairController _instance;

    public Collider colliderThis;
    public bool weaponAttackCompleted = true;
    public GameObject weapon;

    void Awake()
    {
        _instance = this;
    }

    public void AttackChairButtonCalled()
    {
        GameObject fighter = LevelManager.instance.currentPlayer;
        float nearest = float.MaxValue;
        foreach (GameObject item in LevelManager.instance.pickupItems)
        {
            float d = Vector3.Distance(item.transform.position, fighter.transform.position);
            if (item.activeSelf && d < nearest)
            {
                nearest = d;
                weapon = item;
            }
        }
        GameConstants.isWeaponTable = weapon.tag == "Table";
        weapon.transform.parent = fighter.transform;
    }

    public void DropChair()
    {
        if (weapon)
        {
            weapon.transform.parent = null;
            weapon = null;
        }
        GameConstants.weaponEnabled = false;
        GameConstants.canAttackWithWeapon = false;
    }

    public void setHandsForChair()
    {
        if (weapon)
            weapon.transform.parent = LevelManager.instance.currentPlayer.transform;
    }
}
