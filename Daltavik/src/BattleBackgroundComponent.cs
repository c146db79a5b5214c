/*
 * Once at start, looks up the current quest's background image name, loads that sprite from
 * Resources under Textures/bg and sets it on every child SpriteRenderer.
 */
using UnityEngine;
using System.Linq;

public class BattleBackgroundComponent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameDataManager gdm = FindObjectOfType<GameDataManager> ();
		if(gdm == null || gdm.quest == null){
			return;
		}

		var bgName = gdm.quest.background_image;
		var bg = (Sprite)Resources.Load ("Textures/bg/" + bgName, typeof(Sprite));

		this.transform.GetComponentsInChildren<SpriteRenderer> ().ToList ().ForEach (a => a.sprite = bg);
	}
}
