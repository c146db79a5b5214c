/*
 * Debug screen that opens gamedata.db through DataService on start. A button draws 10,000 cards
 * with GameUtils.GetCardByRandom(3) and logs how many came from each unit prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestDatabase : MonoBehaviour 
{
	void Start () {
		DataService ds = new DataService("gamedata.db");
	}
	void OnGUI() {

		if( GUI.Button(new Rect(0,100,200,60),"Test Get Card") ) {
			Dictionary<string,int> countByPrefab = new Dictionary<string, int>();
			for(int i=0;i<10000;i++){
				GameUtils.GetCardData data = GameUtils.GetCardByRandom(3);
				// The first hit for a prefab creates its counter at zero before it is incremented.
				if(!countByPrefab.ContainsKey(data.unit.prefab)) {
					countByPrefab[data.unit.prefab] =0;
				}
				countByPrefab[data.unit.prefab] += 1;
			}

			foreach(KeyValuePair<string,int> data in countByPrefab) {
				Debug.Log(data.Key + ":" + data.Value);
			}
		}
	}
}
