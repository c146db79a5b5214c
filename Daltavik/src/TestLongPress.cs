/*
 * Logs one message on click and another on long press.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;

public class TestLongPress : MonoBehaviour 
{
	public void OnClick() {
		Debug.Log("クリックされた");
	}

	public void OnLongPressed() {
		Debug.Log("長押しされた");
	}
}
