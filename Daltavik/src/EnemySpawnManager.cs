/*
 * Builds a timed enemy wave from a stage text resource and spawns it from this object's position.
 * Awake picks the resource from the current quest's script if a GameDataManager is tagged,
 * otherwise keeps filePath. It parses each comma-separated row into an inactive enemy instance
 * with its stats. Update then activates queued enemies in list order once accumulated time reaches
 * each entry's time. OnDeath stops spawning and notifies the GameManager.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class EnemySpawnManager : MonoBehaviour {

	private struct EnemySpawnData {
		public float time;
		public string name;
		public float attack;
		public float maxLife;
		public float defense;
		public float agility;
		public float toughness;
		public float decreaseToughness;
		public float magicDefense;
		public float magicAttack;
		public GameObject instance;
	}

	public string filePath = "Stage/stage_1";

	private List<EnemySpawnData> dataList = new List<EnemySpawnData>();
	private float time;

	// Use this for initialization
	void Awake()
	{
		GameObject gameData = GameObject.FindGameObjectWithTag ("GameDataManager");
		if( gameData && gameData.GetComponent<GameDataManager> ().quest != null )
		{
			filePath = "Stage/" + gameData.GetComponent<GameDataManager> ().quest.script;
		}

		TextAsset asset = Resources.Load( filePath) as TextAsset;

		string[] splitLine = asset.text.Split ('\n');
		var result = splitLine.Select(v => v.Split(','));
		bool firstLine = true;
		Array.ForEach(result.ToArray(), (v) =>
		{
			float firstmaxLife;
			// Until a line whose first field parses as a number is met, that line sets this
			// object's max life instead of queuing an enemy.
			if( firstLine && float.TryParse(v[0].Replace(",", string.Empty),out firstmaxLife ))
			{
				GetComponent<UnitLifeComponent>().maxLife = firstmaxLife;
				firstLine = false;
			}else if( v.Length > 2 && v[0]!="time" )
			{
					EnemySpawnData d = new EnemySpawnData();
					d.time = float.Parse(v[0]);
					d.name = v[2];
					d.attack = float.Parse(v[3]);
					d.maxLife = float.Parse(v[4]);
					d.defense = float.Parse(v[5]);
					d.agility = float.Parse(v[6]);
					d.toughness = float.Parse(v[7]);
					d.decreaseToughness = float.Parse(v[8]);

					// Magic defense and magic attack are optional trailing columns and stay 0 when
					// absent.
					if(v.Length > 9)
					{
						d.magicDefense = float.Parse(v[9]);
						if(v.Length > 10)
						{
							d.magicAttack = float.Parse(v[10]);
						}
					}

					UnityEngine.Object enemyResource = Resources.Load( "Prefabs/Enemy/" + d.name );
					GameObject enemy = Instantiate( enemyResource) as GameObject;
					enemy.SetActive(false);

					// The life component is cached by instance id at load time, while the enemy is
					// still inactive.
					CardManager.instance.unitLifeCache.Add (enemy.GetInstanceID (), enemy.GetComponent<UnitLifeComponent>());

					d.instance = enemy;
					dataList.Add( d);
			}
		});
	}

	int index = 0;
	bool isDeath = false;

	// Update is called once per frame
	void Update () {

		if (isDeath) {
			return;
		}

		if (dataList.Count > 0) {

			// Only the head entry is checked, so rows must be sorted by time; at most one enemy
			// spawns per frame.
			EnemySpawnData d = dataList.First();
			if (d.time <= time) {
				InstantiateUnit(d);
				dataList.RemoveAt (0);
			}

			time += TimeControl.Instance.GetDeltaTime();
		}
	}

	void InstantiateUnit(EnemySpawnData d)
	{
		GameObject enemy = d.instance;
		enemy.SetActive (true);
		enemy.transform.position = transform.position;

		UnitAttackController attackCntr = enemy.GetComponent<UnitAttackController> ();

		attackCntr.attack = d.attack;
		attackCntr.magicAttack = d.magicAttack;
		attackCntr.decreaseToughness = d.decreaseToughness;

		UnitLifeComponent lifeCntr = enemy.GetComponent<UnitLifeComponent> ();
		lifeCntr.maxLife = d.maxLife;
		lifeCntr.defense = d.defense;
		lifeCntr.magicDefense = d.magicDefense;

		enemy.GetComponent<UnitToughnessComponent> ().maxToughness = d.toughness;

		enemy.GetComponent<UnitMoveController> ().speed = d.agility;

		// Each spawn draws above the previous one, e.g. the third gets order 200.
		GameUtils.SetUnitOrderInLayer (enemy, index * 100);
		index++;
	}

	void OnDeath()
	{

		isDeath = true;

		GameManager gameManager = FindObjectOfType<GameManager>();
		gameManager.SendMessage("OnGameClear");
	}


}
