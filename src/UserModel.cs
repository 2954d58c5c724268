/*
 * Holds all persisted player state as public fields with empty defaults, and converts it to and
 * from JSON. Serialize and Deserialize handle the whole model as one string, while Pack and UnPack
 * give each public field its own JSON string keyed by field name, matching PlayFab user data
 * records. Clone copies through a Serialize and Deserialize round trip.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using Alvedex;
using System;
using System.Reflection;
using PlayFab.ClientModels;

[Serializable]
public class UserModel : BaseModel, ICloneable
{
	public Dictionary<string, SpellModel> spells = new Dictionary<string, SpellModel>();
	public Dictionary<string, InvestmentModel> investments = new Dictionary<string, InvestmentModel>();
	public Dictionary<string, int> upgrades = new Dictionary<string, int>();
	public Dictionary<string, int> endorsements = new Dictionary<string, int>();
	public Dictionary<string, TrophyModel> trophies = new Dictionary<string, TrophyModel>();
	public CandidateModel selectedCandidate = new CandidateModel();
	public Dictionary<string, Alvedex.BigInteger> resources = new Dictionary<string, Alvedex.BigInteger>();
	
	public Dictionary<string, SavedStatModel> savedStats = new Dictionary<string, SavedStatModel>();
	public Dictionary<string, int> items = new Dictionary<string, int>();

	public Dictionary<string, int> counters = new Dictionary<string, int>();
	public Dictionary<string, bool> flags = new Dictionary<string, bool>();
	public Dictionary<string, int> timers = new Dictionary<string, int>();
	public Dictionary<string, string> tags = new Dictionary<string, string>();

	public GameSettingsModel gameSettings = new GameSettingsModel();

	#region Json Methods
	
	public static UserModel Deserialize(string serializedUser)
	{
		UserModel user = null;
		// Null or empty input returns null; a JsonSerializationException is logged and also yields
		// null, while other exceptions propagate.
		if (!string.IsNullOrEmpty(serializedUser))
		{
			try
			{
				user = JsonConvert.DeserializeObject<UserModel>(serializedUser, JsonUtil.converters);
			}
			catch (JsonSerializationException e)
			{
				Debug.LogException(e);
			}
		}
		return user;
	}
	
	public static string Serialize(UserModel userModel)
	{
		return JsonConvert.SerializeObject(userModel, JsonUtil.converters);
	}

	public static UserModel UnPack(Dictionary<string, UserDataRecord> data)
	{
		UserModel user = null;
		if (data != null && data.Count > 0)
		{
			// Starts from a default model, so fields absent from data keep their initial empty
			// values; null or empty data returns null.
			user = new UserModel();
			foreach (KeyValuePair<string, UserDataRecord> item in data)
			{
				string fieldOrPropertyName = item.Key;
				Type fieldOrPropertyType = ReflectionUtil.GetFieldOrPropertyType(user, fieldOrPropertyName, true);
				// Keys matching no field or property are skipped.
				if (fieldOrPropertyType != null)
				{
					try
					{
						string valueJson = item.Value.Value;
						object value = JsonConvert.DeserializeObject(valueJson, fieldOrPropertyType, JsonUtil.converters);
						ReflectionUtil.SetFieldOrPropertyValue(user, fieldOrPropertyName, value, false);
					}
					catch (Exception)
					{
						// A value that fails to deserialize is logged and skipped, leaving that
						// field at its default.
						Debug.LogError("Failed to deserialize UserModel." + fieldOrPropertyName);
					}
				}
			}
		}
		return user;
	}

	public static Dictionary<string, string> Pack(UserModel userModel)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		if (userModel != null)
		{
			// Only public instance fields are packed, under their own names, which is what UnPack
			// looks up; a null model gives an empty map.
			FieldInfo[] fields = userModel.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
			foreach (FieldInfo fieldInfo in fields)
			{
				string fieldName = fieldInfo.Name;
				object fieldValue = fieldInfo.GetValue(userModel);
				string valueJson = JsonConvert.SerializeObject(fieldValue, JsonUtil.converters);
				data.Add(fieldName, valueJson);
			}
		}
		return data;
	}
	
	#endregion

	public object Clone()
	{
		// Returns a new model built from JSON, so nested dictionaries and models are separate
		// objects; the result is null if Deserialize fails.
		return UserModel.Deserialize(UserModel.Serialize(this));
	}
}
