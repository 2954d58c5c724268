/// <summary>
/// Keys of values kept in PlayerPrefs.
/// </summary>
public static class LocalStorageConstants
{
	public const string AD_HOC_ADS_LAST_BONUS_KEY = "AdHocAdsLastBonus";
}
