// Stand-in for the PlayFab SDK: only the user data record that UserModel.UnPack reads.
namespace PlayFab.ClientModels
{
	/// <summary>One cloud-saved value, as JSON text.</summary>
	public class UserDataRecord
	{
		public string Value;
	}
}
