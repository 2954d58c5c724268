/*
 * Holds the current user model and offers keyed get and set helpers over its dictionaries: saved
 * stats, counters, flags, timers and tags. Each dictionary getter creates a missing dictionary on
 * the user, and the helpers read a default or do nothing while no user is set. Saved stats keep a
 * per-game value, lifetime and all-time totals, and the highest game value seen for the latter
 * two. Initialize stamps the createdAt timer once a server time is known.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Alvedex;

public class UserManager : MonoBehaviourSingleton<UserManager>
{
	/// <summary>
	/// Replaced wholesale by SetUser; everything below reads and writes through it.
	/// </summary>
	private UserModel m_user;

	public bool initialized { get; private set; }

	#region Initialization

	public IEnumerator PreInitialize()
	{
		yield return null;
	}

	public IEnumerator Initialize()
	{
		if (!initialized)
		{
			initialized = true;

			//
			// set created at, if not already set (e.g., by debug settings)
			//
			int serverTime = TimeManager.instance.serverTime;
			if (serverTime > 0)
			{
				// GetTimer writes serverTime only when createdAt is missing or 0, so an existing
				// value is kept.
				GetTimer("createdAt", serverTime);
			}

			yield return null;
		}
		else
		{
			Debug.LogWarning(GetType().Name + " is already initialized.");
		}
	}

	public IEnumerator Reset()
	{
		initialized = false;
		
		// Clears only the flag and reruns Initialize; the user model itself is untouched.
		yield return StartCoroutine(Initialize());
	}

	#endregion
	
	#region User API

	public UserModel GetUser()
	{
		UserModel user = null;
		if (m_user != null)
		{
			user = m_user;
		}
		else
		{
			// Logs on every call while unset, and callers get null.
			Debug.LogWarning("User is not set.");
		}
		return user;
	}

	public void SetUser(UserModel value)
	{
		m_user = value;
	}

	#endregion

	#region Saved Stats API
	
	public Dictionary<string, SavedStatModel> GetSavedStats()
	{
		Dictionary<string, SavedStatModel> savedStats = null;
		UserModel user = GetUser();
		if (user != null)
		{
			if (user.savedStats == null)
			{
				user.savedStats = new Dictionary<string, SavedStatModel>();
			}
			savedStats = user.savedStats;
		}
		
		return savedStats;
	}

	public SavedStatModel GetSavedStat(string statName, bool createIfEmpty = false)
	{
		SavedStatModel savedStat = null;
		Dictionary<string, SavedStatModel> savedStats = GetSavedStats();
		if (savedStats != null)
		{
			// A null entry counts as missing; with createIfEmpty it is replaced by a zeroed
			// SavedStatModel stored under statName.
			if (!savedStats.TryGetValue(statName, out savedStat) || savedStat == null)
			{
				
				if (createIfEmpty)
				{
					savedStat = new SavedStatModel();
					savedStats[statName] = savedStat;
				}
			}
		}
		
		return savedStat;
	}

	public BigInteger GetSavedStatGameValue(string statName)
	{
		return GetSavedStatValue("saved_game", statName);
	}

	public BigInteger GetSavedStatLifeValue(string statName)
	{
		return GetSavedStatValue("saved_life", statName);
	}

	public BigInteger GetSavedStatLifeMaxValue(string statName)
	{
		return GetSavedStatValue("saved_life_max", statName);
	}

	public BigInteger GetSavedStatAllValue(string statName)
	{
		return GetSavedStatValue("saved_all", statName);
	}

	public BigInteger GetSavedStatAllMaxValue(string statName)
	{
		return GetSavedStatValue("saved_all_max", statName);
	}

	public BigInteger GetSavedStatValue(string statType, string statName)
	{
		// Returns the stat's own BigInteger object; an absent stat reads as 0 without being
		// created, and an unknown type logs an error and reads 0.
		BigInteger value = null;
		SavedStatModel savedStat = GetSavedStat(statName);
		if (savedStat != null)
		{
			switch (statType)
			{
			case "saved_game":
				value = savedStat.game;
				break;
				
			case "saved_life":
				value = savedStat.life;
				break;

			case "saved_life_max":
				value = savedStat.lifeMax;
				break;

			case "saved_all":
				value = savedStat.all;
				break;

			case "saved_all_max":
				value = savedStat.allMax;
				break;

			default:
				Debug.LogError("Unspported stat type " + statType + ", unable to retrieve stat " + statName);
				value = new BigInteger(0);
				break;
			}
		}
		else
		{
			value = new BigInteger(0);
		}
		
		return value;
	}

	public void SetSavedStatValue(string statType, string statName, BigInteger value)
	{
		// Creates the stat if missing, even when statType turns out unsupported; the stored value
		// is the result of Clone() rather than the caller's object.
		SavedStatModel savedStat = GetSavedStat(statName, true);
		value = value.Clone();

		switch (statType)
		{
		case "saved_game":
			savedStat.game = value;
			break;

		case "saved_life":
			savedStat.life = value;
			break;

		case "saved_life_max":
			savedStat.lifeMax = value;
			break;

		case "saved_all":
			savedStat.all = value;
			break;

		case "saved_all_max":
			savedStat.allMax = value;
			break;

		default:
			Debug.LogError("Unspported stat type " + statType);
			break;
		}
	}

	// NOTE - for above stats, negative modifications are ignored
	public void ModifySavedStat(string statName, BigInteger delta)
	{
		// Zero and negative deltas are rejected with a warning, so this can only increase stats.
		if (delta <= 0)
		{
			Debug.LogWarning("delta for " + statName + " is <= 0, " + delta);
			return;
		}
		
		SavedStatModel savedStat = GetSavedStat(statName, true);
		if (savedStat != null)
		{
			// game
			savedStat.game += delta;
			
			// life
			savedStat.life += delta;
			
			// Both maxima track the highest game value, not the life or all totals: game 5,
			// lifeMax 3 and delta 2 make game 7 and lifeMax 7.
			if (savedStat.game > savedStat.lifeMax)
			{
				// Stores a Clone of game rather than the game object itself.
				savedStat.lifeMax = savedStat.game.Clone();
			}
			
			/// all
			savedStat.all += delta;
			
			if (savedStat.game > savedStat.allMax)
			{
				savedStat.allMax = savedStat.game.Clone();
			}
		}
	}

	#endregion
	
	#region Counter API

	public Dictionary<string, int> GetCounters()
	{
		Dictionary<string, int> counters = null;
		UserModel user = GetUser();
		if (user != null)
		{
			if (user.counters == null)
			{
				user.counters = new Dictionary<string, int>();
			}
			counters = user.counters;
		}
		
		return counters;
	}

	public int GetCounter(string key)
	{
		int value = 0;
		Dictionary<string, int> counters = GetCounters();
		if (counters != null)
		{
			// Leaves value at 0 for an absent key or when no user is set.
			counters.TryGetValue(key, out value);
		}
		return value;
	}

	public void SetCounter(string key, int value)
	{
		Dictionary<string, int> counters = GetCounters();
		if (counters != null)
		{
			// Does nothing while no user is set, as do the other setters.
			counters[key] = value;
		}
	}

	#endregion
	
	#region Flags API
	
	public Dictionary<string, bool> GetFlags()
	{
		Dictionary<string, bool> flags = null;
		UserModel user = GetUser();
		if (user != null)
		{
			if (user.flags == null)
			{
				user.flags = new Dictionary<string, bool>();
			}
			flags = user.flags;
		}
		
		return flags;
	}

	public bool GetFlag(string key)
	{
		bool value = false;
		Dictionary<string, bool> flags = GetFlags();
		if (flags != null)
		{
			// Missing flags read as false.
			flags.TryGetValue(key, out value);
		}
		return value;
	}
	
	public void SetFlag(string key, bool value)
	{
		Dictionary<string, bool> flags = GetFlags();
		if (flags != null)
		{
			flags[key] = value;
		}
	}
	
	#endregion

	#region Timers API

	public Dictionary<string, int> GetTimers()
	{
		Dictionary<string, int> timers = null;
		UserModel user = GetUser();
		if (user != null)
		{
			if (user.timers == null)
			{
				user.timers = new Dictionary<string, int>();
			}
			timers = user.timers;
		}
		
		return timers;
	}

	public int GetTimer(string key, int defaultValue = 0)
	{
		int value = 0;
		Dictionary<string, int> timers = GetTimers();
		if (timers != null)
		{
			// A stored 0 counts as unset; a nonzero default is then written back and returned, so
			// GetTimer(k, 1000) on a missing key stores 1000 and a later GetTimer(k, 2000) still
			// returns 1000.
			if (!timers.TryGetValue(key, out value) || value == 0)
			{
				if (defaultValue != 0)
				{
					value = defaultValue;
					timers[key] = value;
				}
			}
		}
		return value;
	}
	
	public void SetTimer(string key, int value)
	{
		Dictionary<string, int> timers = GetTimers();
		if (timers != null)
		{
			timers[key] = value;
		}
	}

	#endregion
	
	#region Tags API
	
	public Dictionary<string, string> GetTags()
	{
		Dictionary<string, string> tags = null;
		UserModel user = GetUser();
		if (user != null)
		{
			if (user.tags == null)
			{
				user.tags = new Dictionary<string, string>();
			}
			tags = user.tags;
		}
		
		return tags;
	}

	public string GetTag(string key, string defaultValue = null)
	{
		string value = null;
		Dictionary<string, string> tags = GetTags();
		if (tags != null)
		{
			// Same rule as GetTimer with null as unset: a non-null default is stored and returned,
			// and without one the result is null.
			if (!tags.TryGetValue(key, out value) || value == null)
			{
				if (defaultValue != null)
				{
					value = defaultValue;
					tags[key] = value;
				}
			}
		}
		return value;
	}
	
	public void SetTag(string key, string value)
	{
		Dictionary<string, string> tags = GetTags();
		if (tags != null)
		{
			tags[key] = value;
		}
	}
	
	#endregion
}
