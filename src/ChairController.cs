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
    GameObject weaponInReach;

    void Awake()
    {
        _instance = this;
    }

    // The fighter's trigger meets a weapon: it is in reach until the trigger leaves it.
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Chair" || other.gameObject.tag == "Table")
        {
            weaponInReach = other.gameObject;
            GameConstants.canAttackWithWeapon = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == weaponInReach)
        {
            weaponInReach = null;
            GameConstants.canAttackWithWeapon = false;
        }
    }

    public void AttackChairButtonCalled()
    {
        weapon = weaponInReach;
        GameConstants.isWeaponTable = weapon.tag == "Table";
        weapon.transform.parent = LevelManager.instance.currentPlayer.transform;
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
