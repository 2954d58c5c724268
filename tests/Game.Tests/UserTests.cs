/*
 * Tests UserManager's saved stats, counters, flags, tags and timers, the user model's
 * serialization, cloning and field-by-field packing into PlayFab records, and game settings that
 * read and write the current user. Most tests call SetUser first; the reads before that show the
 * defaults given when no user is set.
 */
using System.Collections.Generic;
using Alvedex;
using PlayFab.ClientModels;
using Xunit;

public class UserTests : Scene
{
	[Fact]
	public void SavedStatsTrackTotalsAndMaxima()
	{
		UserManager users = UserManager.instance;
		users.SetUser(new UserModel());
		// After 5, 0, -2, a game reset and 3, game is 3, while life and all are 8 (5 + 3), not
		// lowered by the -2; both maxima stay at 5.
		users.ModifySavedStat("points", 5);
		users.ModifySavedStat("points", 0);
		users.ModifySavedStat("points", -2);
		users.GetSavedStat("points").ResetGameStats();
		users.ModifySavedStat("points", 3);
		Assert.Equal(new BigInteger(3), users.GetSavedStatGameValue("points"));
		Assert.Equal(new BigInteger(8), users.GetSavedStatLifeValue("points"));
		Assert.Equal(new BigInteger(8), users.GetSavedStatAllValue("points"));
		Assert.Equal(new BigInteger(5), users.GetSavedStatLifeMaxValue("points"));
		Assert.Equal(new BigInteger(5), users.GetSavedStatAllMaxValue("points"));
		// An unknown stat reads as zero, as does an unknown category prefix.
		Assert.True(users.GetSavedStatGameValue("unknown").IsZero);
		Assert.True(users.GetSavedStatValue("saved_nothing", "points").IsZero);
	}

	[Fact]
	public void CountersFlagsTimersAndTagsAreKeptOnTheUser()
	{
		UserManager users = UserManager.instance;
		// With no user set, a counter reads as 0.
		Assert.Equal(0, users.GetCounter("c"));
		users.SetUser(new UserModel());
		users.SetCounter("c", 4);
		users.SetFlag("f", true);
		users.SetTag("t", "x");
		users.SetTimer("zero", 0);
		Assert.Equal(4, users.GetCounter("c"));
		Assert.True(users.GetFlag("f"));
		Assert.False(users.GetFlag("other"));
		Assert.Equal("x", users.GetTag("t", "d"));
		// A missing tag returns the default and also stores it on the user.
		Assert.Equal("d", users.GetTag("u", "d"));
		Assert.Equal("d", users.GetUser().tags["u"]);
		// A timer of 0 counts as unset: the first default of 7 is stored, and a later default of 9
		// is ignored.
		Assert.Equal(0, users.GetTimer("zero"));
		Assert.Equal(7, users.GetTimer("zero", 7));
		Assert.Equal(7, users.GetTimer("zero", 9));
		Assert.Equal(7, users.GetUser().timers["zero"]);
	}

	[Fact]
	public void SaveRoundTripsAndClonesDeeply()
	{
		UserModel user = new UserModel();
		// A value beyond the range of long checks that BigInteger survives serialization.
		user.resources["Points"] = new BigInteger("123456789012345678901234567890");
		user.savedStats["s"] = new SavedStatModel { game = 42 };
		user.selectedCandidate.level = 3;
		UserModel loaded = UserModel.Deserialize(UserModel.Serialize(user));
		Assert.Equal(user.resources["Points"], loaded.resources["Points"]);
		Assert.Equal(new BigInteger(42), loaded.savedStats["s"].game);
		Assert.Equal(3, loaded.selectedCandidate.level);
		// Empty text deserializes to null.
		Assert.Null(UserModel.Deserialize(""));
		// The clone is deep: changing its candidate or resources leaves the original as it was.
		UserModel clone = (UserModel)user.Clone();
		clone.selectedCandidate.level = 9;
		clone.resources["Points"] = 1;
		Assert.Equal(3, user.selectedCandidate.level);
		Assert.NotEqual(clone.resources["Points"], user.resources["Points"]);
	}

	[Fact]
	public void PackAndUnPackGoFieldByField()
	{
		UserModel user = new UserModel();
		user.counters["c"] = 2;
		user.gameSettings.muteBGM = true;
		Dictionary<string, string> packed = UserModel.Pack(user);
		// One packed entry per public field of UserModel, each holding JSON.
		Assert.Equal(typeof(UserModel).GetFields().Length, packed.Count);
		Assert.Equal("{\"c\":2}", packed["counters"]);
		Dictionary<string, UserDataRecord> records = new Dictionary<string, UserDataRecord>();
		foreach (KeyValuePair<string, string> item in packed)
		{
			records[item.Key] = new UserDataRecord { Value = item.Value };
		}
		// An unknown key is ignored, and broken JSON for flags gives an empty dictionary, not
		// null.
		records["noSuchField"] = new UserDataRecord { Value = "1" };
		records["flags"] = new UserDataRecord { Value = "{not json" };
		UserModel unpacked = UserModel.UnPack(records);
		Assert.Equal(2, unpacked.counters["c"]);
		Assert.True(unpacked.gameSettings.muteBGM);
		Assert.NotNull(unpacked.flags);
		Assert.Empty(unpacked.flags);
		// No records at all give a null user.
		Assert.Null(UserModel.UnPack(new Dictionary<string, UserDataRecord>()));
	}

	[Fact]
	public void GameSettingsLiveOnTheCurrentUser()
	{
		UserGameSettingsManager settings = UserGameSettingsManager.instance;
		settings.muteBGM = true;
		// Without a user, the write is dropped and reads give false and 0.
		Assert.False(settings.muteBGM);
		Assert.Equal(0, settings.buyAmountIndex);
		UserModel user = new UserModel();
		UserManager.instance.SetUser(user);
		// Once a user is set, each setting writes into user.gameSettings.
		settings.buyAmountIndex = 2;
		settings.scientificNotation = true;
		settings.muteBGM = true;
		settings.muteSFX = true;
		Assert.Equal(2, user.gameSettings.buyAmountIndex);
		Assert.True(user.gameSettings.scientificNotation && user.gameSettings.muteBGM && user.gameSettings.muteSFX);
		Assert.True(settings.muteSFX);
	}
}
