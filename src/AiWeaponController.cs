/*
 * Keeps the last instance to wake in _instance and switches the enemy's weapon collider on or off
 * on request.
 */
using UnityEngine;

/// <summary>
/// Switches the enemy's weapon collider.
/// </summary>
public class AiWeaponController : MonoBehaviour
{
    public static AiWeaponController _instance;
    public Collider weaponCollider;

    void Awake()
    {
        _instance = this;
    }

    public void DisableCollider()
    {
        weaponCollider.enabled = false;
    }

    public void EnableCollider()
    {
        weaponCollider.enabled = true;
    }
}
