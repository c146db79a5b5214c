/// <summary>
/// Global flag that, when true, makes the interstitial and video ad code skip showing ads.
/// </summary>
public static class AdvertisementsSettings
{
	public static bool noAdvertisements = false;
}
