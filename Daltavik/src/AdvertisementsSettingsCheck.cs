/*
 * On Awake, turns ads off when a saved purchase receipt validates.
 */
using UnityEngine;

public class AdvertisementsSettingsCheck : MonoBehaviour
{
	void Awake()
	{
		var isSaved = PurchasingManager.CreateInstance ().ValidateSavedReceipt ();
		AdvertisementsSettings.noAdvertisements = isSaved;
	}
}
