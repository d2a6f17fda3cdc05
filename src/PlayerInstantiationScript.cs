/*
 * Holds a serialized list of player GameObjects and runs no code of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInstantiationScript : MonoBehaviour
{
    public List<GameObject> Players;
}
