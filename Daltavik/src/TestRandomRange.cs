using UnityEngine;

/// <summary>
/// Empty test screen for random range checks.
/// </summary>
public class TestRandomRange : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}
}
