/*
 * Spawns a copy of the prefab at this object's position every spawnTime seconds, set up as an
 * enemy moving left.
 */
using UnityEngine;

public class EnemyTestSpawnController : MonoBehaviour {

	public GameObject prefabs;
	private float time = 0f;
	public float spawnTime = 2f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Accumulates TimeControl's delta rather than Time.deltaTime; the timer resets to 0,
		// dropping any overshoot.
		time += TimeControl.Instance.GetDeltaTime();
		if (time >= spawnTime) {
			SpawnEnemy ();
			time = 0f;
		}
	}
	void SpawnEnemy() {
		GameObject enemy = Instantiate (prefabs);
		enemy.transform.position = transform.position;
		enemy.GetComponent<UnitMoveController> ().direction = new Vector3 (-1f, 0f, 0f);
		enemy.transform.localScale = Vector3.one;
		enemy.layer = LayerMask.NameToLayer("EnemyUnit");
		enemy.transform.FindChild ("AttackRange").gameObject.layer = LayerMask.NameToLayer ("EnemyAttackRange");
		enemy.tag = "Enemy";
	}

	void OnDeath() {
		var gm = FindObjectOfType<GameManager>();
		gm.SendMessage ("OnGameClear");
	}
}
