/*
 * Animation event targets that play the game-start sound, then notify GameManager and destroy the
 * animation's parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartAnimationController : MonoBehaviour {

	public void OnFinishAnimation ()
    {
        FindObjectOfType<GameManager>().OnFinishStartAnimation();
        Destroy(transform.parent.gameObject);
	}

    public void OnPlayStartAnimationSE()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.GameStart, 0);
    }
}
