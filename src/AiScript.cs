using UnityEngine;

/// <summary>
/// The enemy's state and the fighter it faces.
/// </summary>
public class AiScript : MonoBehaviour
{
    public static AiScript instance;
    public static AIState currentState;

    public enum enemyState { normal, breathing }
    public static enemyState enemyCurrentState;

    public GameObject player;
    public bool subStarted;

    void Awake()
    {
        instance = this;
    }
}
