/*
 * Each frame finds the object tagged OponentTeam and stores the distance to it. While sprint is
 * set, the fighter moves straight toward it at sprintSpeed units per second and faces it. Once the
 * fighter is closer than distanceTillSprint, both sprint and moving are cleared.
 */
using UnityEngine;

/// <summary>
/// Tracks the distance to the enemy and sprints at him when asked.
/// </summary>
public class playerMovement : MonoBehaviour
{
    public static playerMovement _instance;

    public CharacterController controller;
    public static bool canMove = true;
    public bool moving, sprint;
    public float distanceFromEnemy, distanceTillSprint, sprintOffset = 0.2f, sprintSpeed = 6f;

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        GameObject enemy = GameObject.FindGameObjectWithTag("OponentTeam");
        distanceFromEnemy = Vector3.Distance(transform.position, enemy.transform.position);
        if (sprint)
        {
            if (distanceFromEnemy < distanceTillSprint)
            {
                sprint = false;
                moving = false;
            }
            else
            {
                moving = true;
                // Normalizing makes the step independent of distance: at sprintSpeed 6 and 30
                // frames a second, each frame moves 0.2 units.
                transform.position += (enemy.transform.position - transform.position).normalized * sprintSpeed * Time.deltaTime;
                transform.LookAt(enemy.transform.position);
            }
        }
    }
}
