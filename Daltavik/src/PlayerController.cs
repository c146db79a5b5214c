/*
 * On death, tells the scene's GameManager to run OnGameOver, then removes only this component, not
 * the GameObject.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public void OnDeath() {
        var gameManager = GameObject.FindObjectOfType<GameManager>();
        gameManager.SendMessage("OnGameOver");
        Destroy(this);
	}
}
