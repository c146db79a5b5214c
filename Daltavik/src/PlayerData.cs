/*
 * Holds observable life and coin counts, so subscribers see each change to Value.
 */
using UnityEngine;
using UniRx;

public class PlayerData : MonoBehaviour {
	[InspectorDisplay]
	public IntReactiveProperty Life = new IntReactiveProperty();
	[InspectorDisplay]
	public IntReactiveProperty Coin = new IntReactiveProperty();

}
