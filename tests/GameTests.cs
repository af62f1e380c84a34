/*
 * Checks Game's save rules against the in-memory PlayerPrefs: that numbers go through Crypto and
 * don't show in plain form, that InitSaveDefaults fills a new save but keeps values already there,
 * what LessNumber and ShopPosIndex give, and unlocks, award boxes and the first-failure flag.
 */
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
	[Fact]
	public void SaveNumbersGoThroughCrypto()
	{
		Game.GameCoin = 1234567;
		Game.GameJade = 89;
		Assert.Equal(1234567, Game.GameCoin);
		Assert.Equal(89, Crypto.Load_int_key("n24"));
		// The stored text must not hold the number's digits, and the key holds no plain int
		// either.
		Assert.DoesNotContain("1234567", PlayerPrefs.GetString("n17"));
		Assert.Equal(0, PlayerPrefs.GetInt("n17"));
		Assert.Equal(0, Crypto.Load_int_key("never"));
		Crypto.Save_int_key("n11", 150);
		Assert.Equal(150f, Game.CharaEXP);
		Game.CharaLevel = 7;
		// The asserts expect a lower level to be ignored, so the level stays 7.
		Game.CharaLevel = 1;
		Assert.Equal(7, Game.CharaLevel);
		Crypto.Save_int_key("n48", 33);
		Assert.Equal(33, Game.MaxState);
	}

	[Fact]
	public void NewSaveDefaultsAreWrittenOnce()
	{
		Game.InitSaveDefaults();
		Assert.Equal(new int[20], PlayerPrefsX.GetIntArray("n40"));
		Assert.Equal(-1, PlayerPrefsX.GetIntArray("n22")[19]);
		Assert.Equal(5, PlayerPrefsX.GetIntArray("n39").Length);
		Assert.Equal(6, PlayerPrefsX.GetIntArray("n20").Length);
		Assert.Equal(26, PlayerPrefsX.GetIntArray("weapon_level").Length);
		Assert.Equal(730604016, PlayerPrefsX.GetIntArray("n41")[6]);
		Assert.Equal(1, Game.CharaLevel);
		Assert.Equal(1, Game.MaxState);

		Game.UnlockWeaponByIndex(3);
		Crypto.Save_int_key("n47", 20);
		PlayerPrefsX.SetIntArray("n20", new int[] { 1, 2, 3, 4, 5, 6 });
		// Run a second time, InitSaveDefaults must leave the weapon unlock, level 20 and the n20
		// array as they were set.
		Game.InitSaveDefaults();
		Assert.True(Game.GetWeaponUnlockState(3));
		Assert.Equal(20, Game.CharaLevel);
		Assert.Equal(new int[] { 1, 2, 3, 4, 5, 6 }, PlayerPrefsX.GetIntArray("n20"));
	}

	[Fact]
	public void PricesAndShopTiers()
	{
		Game.GameJade = 30;
		Game.GameCoin = 500;
		// The result is price minus balance: 50 - 30 jade gives 20 short and 100 - 500 coin gives
		// -400, so a negative value means enough.
		Assert.Equal(20, Game.LessNumber(50, true));
		Assert.Equal(-400, Game.LessNumber(100, false));
		Game.GameCoin = 40000;
		Assert.True(Game.LessNumber(100, false) < 0);
		Assert.Equal(2, Game.ShopPosIndex(50, true));
		Assert.Equal(6, Game.ShopPosIndex(3000, true));
		Assert.Equal(0, Game.ShopPosIndex(500, false));
		Assert.Equal(3, Game.ShopPosIndex(20000, false));
	}

	[Fact]
	public void UnlocksAwardBoxesAndFirstFailure()
	{
		Game.InitSaveDefaults();
		Game.UnlockWeaponByIndex(10);
		// Index 11 stays locked after the call, its n40 entry still 0, while index 10 unlocks.
		Game.UnlockWeaponByIndex(11);
		Assert.True(Game.GetWeaponUnlockState(10));
		Assert.False(Game.GetWeaponUnlockState(11));
		Assert.Equal(0, PlayerPrefsX.GetIntArray("n40")[11]);
		Assert.False(Game.GetCostumeUnlockState(4));
		Game.UnlockCostumeByIndex(4);
		Assert.True(Game.GetCostumeUnlockState(4));
		Assert.False(Game.GetCostumeUnlockState(12));

		Assert.True(Game.UnlockSkillByIndex());
		Assert.Equal(0, PlayerPrefsX.GetIntArray("n22")[14]);
		Assert.Equal(0, Game.GameJade);
		Assert.False(Game.UnlockSkillByIndex(14));
		Assert.Equal(6, Game.GameJade);

		Game.GetMJWeapon();
		Assert.True(Game.GetWeaponUnlockState(0));
		Assert.Equal(new[] { 6, 16, 73, 76, 6, 40 }, new[] { Crypto.Load_int_key("n44"), Crypto.Load_int_key("n34"),
			Crypto.Load_int_key("n31"), Crypto.Load_int_key("n04"), Crypto.Load_int_key("n35"), Crypto.Load_int_key("n38") });

		Assert.Equal(0, Game.GetAwardBoxSaveInfoByIndex(2));
		Game.SetAwardBoxSaveInfoByIndex(2, 1);
		Assert.Equal(1, Game.GetAwardBoxSaveInfoByIndex(2));
		Assert.Equal(0, Game.GetAwardBoxSaveInfoByIndex(3));
		Assert.Equal(0, Game.firstFailed);
		// Setting firstFailed writes it to PlayerPrefs straight away.
		Game.firstFailed = 1;
		Assert.Equal(1, PlayerPrefs.GetInt("firstFailed"));
	}
}
