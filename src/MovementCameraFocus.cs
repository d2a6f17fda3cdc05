/*
 * Keeps this object on the object tagged "PlayerCamerFocus" while LevelManager's current player is
 * named "Player", and matches its yaw unless playerMovement reports movement.
 */
using UnityEngine;

public class MovementCameraFocus : MonoBehaviour
{
	public GameObject player;
	bool hasPlayers = false;

	void Start ()
	{
		setPlayerCamera ();
	}

	public void setPlayerCamera ()
	{
		player = GameObject.FindGameObjectWithTag ("PlayerCamerFocus");
		hasPlayers = true;
	}

	void Update ()
	{
		// The tag is searched every frame, so a newly spawned focus object is picked up; if none
		// exists, the previous reference is kept.
		if (GameObject.FindGameObjectWithTag ("PlayerCamerFocus")) {
			player = GameObject.FindGameObjectWithTag ("PlayerCamerFocus");
			hasPlayers = true;
		}

		if (hasPlayers && player != null && LevelManager.instance.currentPlayer.name.Equals ("Player")) {
			transform.position = new Vector3 (player.transform.position.x, player.transform.position.y, player.transform.position.z);
		}
		if (player != null && !playerMovement._instance.moving) {
			transform.rotation = Quaternion.Euler (0, player.transform.eulerAngles.y, 0);
		}
	}
}
