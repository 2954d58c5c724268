/*
 * Tests how gameplay stats pay out investment and staffer income, and how effects change a stat
 * and give the value back once removed. Each test builds a bare user rather than booting the game,
 * registers it with UserManager, then initializes GameplayStatManager so the stats are built
 * against that user. AssertEffect checks the value both while the effect is applied and after it
 * is removed.
 */
using System.Collections.Generic;
using Alvedex;
using Xunit;

public class StatTests : Scene
{
	/// <summary>
	/// Suffix list passed to the bonus methods; each payout is also added to the saved stat named
	/// "Points" plus a suffix.
	/// </summary>
	private static readonly List<string> SUFFIXES = new List<string> { "_from_investments" };

	private static UserModel NewUser()
	{
		UserModel user = new UserModel();
		// Level is set to 1 before Initialize builds the stats.
		user.selectedCandidate.level = 1;
		UserManager.instance.SetUser(user);
		// Runs after SetUser so the stats are created against this user.
		GameplayStatManager.instance.Initialize();
		return user;
	}

	private static GameplayStat Stat(string name)
	{
		return GameplayStatManager.instance.GetGameplayStat(name);
	}

	[Fact]
	public void InvestmentsAndStaffersPayPoints()
	{
		UserModel user = NewUser();
		user.investments["Billboards"] = new InvestmentModel { amount = 2 };
		InvestmentBonusStat billboards = (InvestmentBonusStat)Stat("Billboards_bonus");
		// Two Billboards give a value of 100.
		Assert.Equal(new BigInteger(100), billboards.GetValue());
		// 1.5 time units complete one payout of 200 and keep 0.5 as progress; the next 0.5
		// completes a second payout, for 400 points in total.
		Assert.Equal(new BigInteger(200), billboards.ApplyInvestmentBonus(1.5f, SUFFIXES));
		Assert.Equal(0.5f, user.investments["Billboards"].productionTime);
		Assert.Equal(new BigInteger(200), billboards.ApplyInvestmentBonus(0.5f, SUFFIXES));
		Assert.Equal(new BigInteger(400), user.resources["Points"]);
		// A payout goes to the Points resource, the Points saved stat and the suffixed saved stat
		// alike.
		Assert.Equal(new BigInteger(400), UserManager.instance.GetSavedStatGameValue("Points"));
		Assert.Equal(new BigInteger(400), UserManager.instance.GetSavedStatGameValue("Points_from_investments"));
		// TVSpots are not owned, so nothing is paid.
		Assert.True(((InvestmentBonusStat)Stat("TVSpots_bonus")).ApplyInvestmentBonus(5, SUFFIXES).IsZero);
		StafferBonusStat staffers = (StafferBonusStat)Stat("staffer_bonus");
		Assert.True(staffers.ApplyStafferBonus(5, SUFFIXES).IsZero);
		staffers.baseValue = 3;
		// baseValue 3 times the argument 2 gives 6, added to the earlier 400.
		Assert.Equal(new BigInteger(6), staffers.ApplyStafferBonus(2, new List<string> { "_from_staffers" }));
		Assert.Equal(new BigInteger(406), user.resources["Points"]);
		Assert.Equal(new BigInteger(6), UserManager.instance.GetSavedStatGameValue("Points_from_staffers"));
	}

	private static void AssertEffect(string effectType, Dictionary<string, object> options, long expected)
	{
		// Records the value before the effect so the test can check it comes back exactly after
		// removal.
		GameplayStat stat = Stat((string)options["stat"]);
		BigInteger before = stat.GetValue();
		BaseEffect effect = EffectManager.instance.ApplyEffect(effectType, options, "test", 0);
		Assert.Equal(new BigInteger(expected), stat.GetValue());
		EffectManager.instance.RemoveEffect(effect);
		Assert.Equal(before, stat.GetValue());
	}

	[Fact]
	public void EffectsModifyTheirStatUntilRemoved()
	{
		UserModel user = NewUser();
		Stat("Flyers_bonus").baseValue = 1000;
		// 50 percent on 1000 gives 1500.
		AssertEffect("Income", new Dictionary<string, object> { { "stat", "Flyers_bonus" }, { "percent", 50L } }, 1500);
		user.selectedCandidate.level = 3;
		// 1210 equals 1000 × 1.1 × 1.1: two steps of 10 percent at level 3.
		AssertEffect("BonusByCandidateLevel", new Dictionary<string, object> { { "stat", "Flyers_bonus" }, { "perLevelBonus", 10L } }, 1210);
		user.investments["Flyers"] = new InvestmentModel { amount = 25 };
		user.investments["Billboards"] = new InvestmentModel { amount = 5 };
		// 25 Flyers make 2 full chunks of 10, so 2 × 25 = 50 percent, giving 1500.
		AssertEffect("BonusByInvestmentAmount", new Dictionary<string, object> { { "stat", "Flyers_bonus" }, { "investment", "Flyers" }, { "chunkBonus", 25L }, { "chunkSize", 10L }, { "isMultiplier", true } }, 1500);
		// An empty investment name counts all of them: 25 + 5 = 30 makes 10 chunks of 3, and since
		// isMultiplier is false, 10 × 2 = 20 is added flat.
		AssertEffect("BonusByInvestmentAmount", new Dictionary<string, object> { { "stat", "Flyers_bonus" }, { "investment", "" }, { "chunkBonus", 2L }, { "chunkSize", 3L }, { "isMultiplier", false } }, 1020);
		UserManager.instance.ModifySavedStat("spell_cast_count_rally", 2);
		UserManager.instance.ModifySavedStat("spell_cast_count_all", 3);
		// Two casts of rally at 5 percent each give +10 percent (1100); the empty spell name uses
		// the all-spells count of 3 (1150).
		AssertEffect("BonusBySpellCastCount", new Dictionary<string, object> { { "stat", "Flyers_bonus" }, { "spell", "rally" }, { "perCastBonus", 5.0 } }, 1100);
		AssertEffect("BonusBySpellCastCount", new Dictionary<string, object> { { "stat", "Flyers_bonus" }, { "spell", "" }, { "perCastBonus", 5.0 } }, 1150);
		// An unknown effect type returns null.
		Assert.Null(EffectManager.instance.ApplyEffect("Unknown", new Dictionary<string, object> { { "stat", "Flyers_bonus" } }, "test", 0));
	}
}
