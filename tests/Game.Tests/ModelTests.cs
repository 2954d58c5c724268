/*
 * Unit tests for the number helpers, the small models and the text formatters, each compared
 * against fixed expected values. FormatTests derives from Scene, so each of its tests starts from
 * an emptied scene and cleared player preferences.
 */
using System;
using System.Collections.Generic;
using Alvedex;
using Xunit;

public class ModelTests
{
	[Fact]
	public void MathBigIntegerPowersAndRoots()
	{
		Assert.Equal(new BigInteger(1024), MathBigInteger.Pow(new BigInteger(2), new BigInteger(10)));
		Assert.Equal(new BigInteger(1), MathBigInteger.Pow(new BigInteger(7), new BigInteger(0)));
		// A float base yields a whole BigInteger: 1.5² = 2.25 comes back as 2, and (-1.5)³ =
		// -3.375 as -3.
		Assert.Equal(new BigInteger(2), MathBigInteger.Pow(1.5f, new BigInteger(2)));
		Assert.Equal(new BigInteger(-3), MathBigInteger.Pow(-1.5f, new BigInteger(3)));
		Assert.Equal(new BigInteger(8), MathBigInteger.Pow(2f, new BigInteger(3)));
		// Integer square root: √10 ≈ 3.16 comes back as 3.
		Assert.Equal(new BigInteger(3), MathBigInteger.Sqrt(new BigInteger(10)));
		Assert.Equal(new BigInteger(4), MathBigInteger.Sqrt(new BigInteger(16)));
	}

	[Fact]
	public void ModelsPrintSortAndReset()
	{
		// The text is the type name followed by the JSON of its fields, and claimedTier, left
		// unset, prints as 0.
		Assert.Equal("TrophyModel {\"currTier\":2,\"claimedTier\":0}", new TrophyModel { currTier = 2 }.ToString());
		List<LocalNotificationModel> notifications = new List<LocalNotificationModel>
		{
			new LocalNotificationModel { fireDate = new DateTime(2030, 1, 2) },
			new LocalNotificationModel { fireDate = new DateTime(2030, 1, 1) }
		};
		// Sorting orders by fireDate, so January 1 moves ahead of January 2.
		notifications.Sort();
		Assert.Equal(1, notifications[0].fireDate.Day);
		// Comparing against an object that is not a notification yields 0, not an exception.
		Assert.Equal(0, notifications[0].CompareTo("not a notification"));
		SavedStatModel stat = new SavedStatModel { game = 1, life = 2, lifeMax = 3, all = 4, allMax = 5 };
		// The game and life resets clear game, life and lifeMax but leave all and allMax, which
		// only ResetAllStats clears.
		stat.ResetGameStats();
		stat.ResetLifeStats();
		Assert.True(stat.game.IsZero && stat.life.IsZero && stat.lifeMax.IsZero);
		Assert.Equal(new BigInteger(4), stat.all);
		stat.ResetAllStats();
		Assert.True(stat.all.IsZero && stat.allMax.IsZero);
	}
}

public class FormatTests : Scene
{
	[Fact]
	public void TimesAndNumbersAreWrittenShort()
	{
		// 7505 s is 2 h 5 min 5 s, and a limit of two units drops the seconds.
		Assert.Equal("2 hours 5 minutes", TimeUtil.FormatTime(7505, 2, false));
		Assert.Equal("1 day 1 hour", TimeUtil.FormatTime(90000, 2, false));
		// 61 s with three units allowed still prints two, so the zero hours are left out.
		Assert.Equal("1m 1s", TimeUtil.FormatTime(61, 3, true));
		Assert.Equal("0s", TimeUtil.FormatTime(0, 2, true));
		Assert.Equal("999", BigIntegerUtil.Abbreviate(999, 3, false));
		// Three significant digits: 12345 becomes 12.3K.
		Assert.Equal("12.3K", BigIntegerUtil.Abbreviate(12345, 3, false));
		// -1999999 shows as -1.99M rather than being rounded up to -2M.
		Assert.Equal("-1.99M", BigIntegerUtil.Abbreviate(-1999999, 3, false));
		Assert.Equal("1Dc", BigIntegerUtil.Abbreviate(new BigInteger("1" + new string('0', 33)), 3, false));
		// 10³³ still has a suffix, but 10³⁶ falls back to exponent form.
		Assert.Equal("1e36", BigIntegerUtil.Abbreviate(new BigInteger("1" + new string('0', 36)), 3, false));
	}
}
