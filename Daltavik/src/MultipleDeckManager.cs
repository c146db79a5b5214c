/*
 * Tracks which saved deck is selected, persisting the 1-based index in PlayerPrefs.
 */
using Daltavik.Data;
using UnityEngine;
using SQLite4Unity3d;
using Daltavik.Database.Schema;

public partial class MultipleDeckManager: SingletonMonoBehavibour<MultipleDeckManager>
{
	public int index = 1;
	public int maxIndex = 5;
	static readonly string DECK_INDEX_KEY = "DECK_INDEX";

	// Use this for initialization
	void Awake()
	{
		index = PlayerPrefs.GetInt (DECK_INDEX_KEY, 1);
	}

	public int Increment()
	{
		index++;
		if (index > maxIndex) index = 1;
		PlayerPrefs.SetInt (DECK_INDEX_KEY, index);
		// Re-sets updateFlow to its own value with forced notification so its subscribers rerun.
		updateFlow.SetValueAndForceNotify(updateFlow.Value);
		return index;
	}
}
