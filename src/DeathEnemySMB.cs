/*
 * Declares an animator state machine behaviour with an empty body, overriding no callbacks.
 */
using UnityEngine;



public class DeathEnemySMB  : StateMachineBehaviour
{
}
