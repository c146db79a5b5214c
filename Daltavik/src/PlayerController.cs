using UnityEngine;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Removes only this component so that the game-over message is sent only once.
	/// </summary>
	public void OnDeath() {
        var quest = GameObject.FindObjectOfType<GameManager>();
        quest.SendMessage("OnGameOver");
        Destroy(this);
	}
}
