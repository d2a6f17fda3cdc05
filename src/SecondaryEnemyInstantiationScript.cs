/*
 * Awake spawns a wrestler prefab as a child of this object and resets its transform. In the
 * tutorial the index is random from 3 to 9 (the upper bound of the integer Random.Range is
 * exclusive); otherwise it comes from the 1-based secTeam2. In the Wrestling_Match scene, the
 * object's name decides the role: "SecondaryEnemy" stores the wrestler as the active ownPlayers[1]
 * of the substitute manager, and "PlayerEnemyIA" stores it inactive as the substitute enemy in
 * LevelManager and GameConstants.
 */
using UnityEngine;

public class SecondaryEnemyInstantiationScript : MonoBehaviour {


	public GameObject[] PlayersAvatar;
	public GameObject enemy;

	void Awake () {

		if(GameConstants.mode == GameConstants.GameMode.TUTORIAL)
		{
            enemy = GameObject.Instantiate(PrefabsContainer.instance.Wrestlers[Random.Range(3, 10)]);
		}
		else
		{
            enemy = GameObject.Instantiate(PrefabsContainer.instance.Wrestlers[ControllerScript.secTeam2 - 1]);
		}

        // Every wrestler spawned here gets this same name.
        enemy.name = "mixamorig:Hips";

		enemy.transform.parent = this.gameObject.transform;
		enemy.transform.localScale = new Vector3(1f, 1f, 1f);
		enemy.transform.localPosition = new Vector3(0f, 0f, 0f);
		enemy.transform.eulerAngles = new Vector3(0f, 0f, 0f);

        // Under an entrance parent the wrestler is lifted 0.8 units; this object must have a
        // parent, or the tag check throws.
        if (this.gameObject.transform.parent.gameObject.tag == "EntrancePlayers")
        {
            enemy.transform.localPosition = new Vector3(0f, 0.8f, 0f);
            enemy.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

        if (this.gameObject.name.Equals("SecondaryEnemy") && Application.loadedLevelName.Equals("Wrestling_Match"))
        {
            GameObject.FindGameObjectWithTag("SubstituteEnemy").GetComponent<SubstituteEnemyManager>().ownPlayers[1] = enemy;
			enemy.SetActive(true);
        }

        if (this.gameObject.name.Equals("PlayerEnemyIA") && Application.loadedLevelName.Equals("Wrestling_Match"))
        {
            LevelManager.instance.subEnemy = enemy;

			GameConstants.subEnemy = enemy;
			enemy.SetActive(false);
			GameConstants.subEnemy.SetActive(false);
		}
	}
	
}
