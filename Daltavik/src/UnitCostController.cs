/*
 * Compares a coin amount with an integer cost and returns what would remain, without changing any
 * state.
 */
using UnityEngine;

public class UnitCostController : MonoBehaviour {
	public int cost;

	public bool EnableCreateUnit(float coin) {
		return coin >= cost;
	}

	public float CulcurateCost(float coin) {
		return coin - cost;
	}
}
