/*
 * Tests the main user's level table, the local save guarded by the version number, and the coin
 * time-stamp referral used by the menu's collect-coins button. Each test boots the host first and
 * works on the main user.
 */
using System;
using System.Text;
using UnityEngine;
using Xunit;

public class UserTests
{
	/// <summary>
	/// Traces: 3000 XP is level 2, with 1000 of 4000 giving 0.25. 268000 XP is level 11, with 7000
	/// of 80000. Past the table, the level is 99 but the rank stays "Rank 11", the progress string
	/// shows the raw XP and the fraction is 1.
	/// </summary>
	[Theory]
	[InlineData(0, 1, "Rank 1", "0 of 2000", 0f)]
	[InlineData(3000, 2, "Rank 2", "1000 of 4000", 0.25f)]
	[InlineData(268000, 11, "Rank 11", "7000 of 80000", 7000f / 80000f)]
	[InlineData(999999999, 99, "Rank 11", "XP: 999999999", 1f)]
	public void LevelRankAndProgressFollowTheLevelsTable(int anXP, int aLevel, string aRank, string aProgress, float aFraction)
	{
		Host.Boot();
		SELLEREXUserDetails user = SELLEREXUserManager.mainUser;
		user.profile.level_progress = anXP;
		Assert.Equal(aLevel, SELLEREXUserManager.GetLevel(user));
		Assert.Equal(aRank, SELLEREXUserManager.GetRank(user));
		Assert.Equal(aProgress, SELLEREXUserManager.GetLevelProgressString(user));
		Assert.Equal(aFraction, SELLEREXUserManager.GetLevelProgressFloat(user), 4);
	}

	[Fact]
	public void TheLocalSaveIsLoadedOnlyForTheSameVersion()
	{
		Host.Boot();
		string version = Data.versionNumber;
		SELLEREXUserDetails user = SELLEREXUserManager.mainUser;
		user.inventory.coins = 123;
		// Save and then Load round-trip the coin count of 123.
		Assert.True(SELLEREXUserManager.Save());
		user.inventory.coins = 0;
		Assert.True(SELLEREXUserManager.Load());
		Assert.Equal(123, SELLEREXUserManager.mainUser.inventory.coins);

		try
		{
			Data.versionNumber = "another version";
			SELLEREXUserManager.mainUser.inventory.coins = 7;
			// Under another version, Load fails. The next Load succeeds and gives 7, the value
			// held when the failed Load ran.
			Assert.False(SELLEREXUserManager.Load());
			SELLEREXUserManager.mainUser.inventory.coins = 0;
			Assert.True(SELLEREXUserManager.Load());
			Assert.Equal(7, SELLEREXUserManager.mainUser.inventory.coins);
		}
		finally { Data.versionNumber = version; }
	}

	[Fact]
	public void AFreshUsersCoinReferralPassesAndCountsTheSecondsSinceItsTimeStamp()
	{
		Host.Boot();
		SELLEREXUserDetails user = SELLEREXUserManager.mainUser;
		string referral = user.timeStampReferral;
		// For a fresh user the referral is unchanged, and about one day, 86400 seconds, has
		// passed, within 2 seconds either way.
		float seconds = TimeManager.GetSecondsPassed(user.profile.misc.coinTimeStamp);
		Assert.Equal(referral, user.timeStampReferral);
		Assert.InRange(seconds, 86398f, 86402f);
	}

	[Fact]
	public void AReferralThatDoesNotMatchIsResetBeforeTheCoinsAreAskedFor()
	{
		Host.Boot();
		GameObject button = new GameObject("CollectCoinsButton");
		BoxCollider collider = button.AddComponent<BoxCollider>();
		Host.Interface(ui => {
			MenuPanel menu = ui._menuPanel.AddComponent<MenuPanel>();
			menu.collectCoinsButton = button;
			menu.collectCoinsLabel = button.AddComponent<UILabel>();
		});
		SELLEREXUserDetails user = SELLEREXUserManager.mainUser;
		int coins = user.inventory.coins;
		// After a mismatched referral is read, it becomes the Base64 of the UTF-8 stamp plus the
		// suffix. Coins are unchanged, the collect button's collider is disabled, and about a day
		// is still counted.
		user.timeStampReferral = "not the referral";

		float seconds = TimeManager.GetSecondsPassed(user.profile.misc.coinTimeStamp);

		string expected = Convert.ToBase64String(Encoding.UTF8.GetBytes(user.profile.misc.coinTimeStamp + "SALT_PLACEHOLDER"));
		Assert.Equal(expected, user.timeStampReferral);
		Assert.Equal(coins, user.inventory.coins);
		Assert.False(collider.enabled);
		Assert.InRange(seconds, 86398f, 86402f);
	}
}
