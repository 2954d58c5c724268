namespace Alvedex
{
	/// <summary>
	/// What a rewarded video is watched for.
	/// </summary>
	public enum AdType
	{
		None,
		Stackable,
		AdHoc,
		Welcome,
		Election
	}
}
