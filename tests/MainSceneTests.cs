/*
 * Drives the home_new2 scene with key presses and checks it against the save: the coin, level and
 * experience display, chapter locks, how arrow keys move focus over the chapter strip, menu row
 * and gift row, what Return opens, the gift popups and the quit confirmation. giftSaveInfoBuyLevel
 * holds three underscore-joined buy levels, one per gift, and LastDayTimeBuy the day of the last
 * daily buy in ToLongDateString form; SpentDailyGift sets both. Purchases fail until a test calls
 * Billing.AnswerPaid(true).
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests : GameTest
{
	/// <summary>
	/// Passing Today keeps the levels; any other day string makes the scene reset them to 0_0_0
	/// when it opens.
	/// </summary>
	static void SpentDailyGift(string lastDay, string buyLevels)
	{
		PlayerPrefs.SetString("LastDayTimeBuy", lastDay);
		PlayerPrefs.SetString("giftSaveInfoBuyLevel", buyLevels);
	}

	static int Gems()
	{
		int gems = 0;
		foreach (int n in PlayerPrefsX.GetIntArray("n39")) gems += n;
		return gems;
	}

	static string Today { get { return DateTime.Now.ToLongDateString(); } }

	[Fact]
	public void OpensFromTheSave()
	{
		Crypto.Save_int_key("n17", 1234);
		Crypto.Save_int_key("n47", 12);
		Crypto.Save_int_key("n11", 600);
		Crypto.Save_int_key("n48", 20);
		SpentDailyGift(Today, "0_0_3");
		Assert.True(Open("home_new2"));
		Assert.Equal("1234", Txt("Canvas/coin"));
		Assert.Equal("12", Txt("Canvas/level"));
		Assert.Equal(0.5f, Play.Get<Image>("Canvas/exp").fillAmount);
		// The expected counts fit eight stages a chapter: n48 at 20 is 8 + 8 + 4, so chapter 3
		// shows 4/8 and chapter 4 stays locked.
		Assert.Equal("8/8", Txt("Canvas/chapters/chapter2/Text"));
		Assert.Equal("4/8", Txt("Canvas/chapters/chapter3/Text"));
		Assert.False(On("Canvas/chapters/chapter3/lock"));
		Assert.True(On("Canvas/chapters/chapter4/lock"));
		Assert.False(On("Canvas/chapters/chapter4/Text"));
		Assert.False(On("Canvas/chapters/arena/lock"));
		Assert.Equal("勾玉x50", Txt("Canvas/giftPopup0/item0/Text"));
		Assert.Equal("折扣价：15元  原价：30元", Txt("Canvas/giftPopup0/dh_tc/PriceText"));
		Assert.Equal("黑作大刀", Txt("Canvas/giftPopup1/item0/Text"));
		Assert.Equal("长衫", Txt("Canvas/giftPopup1/item1/Text"));
		Assert.Equal("折扣价：50元", Txt("Canvas/giftPopup1/dh_tc/PriceText"));
		Assert.Equal(new Color(1, 0, 0), Play.Get<Image>("Canvas/gifts/gift2/b_01n").color);
		// Down reaches the gift row and two Rights the daily gift, bought to level 3 today, so its
		// popup shows the wait until the next claim.
		Keys(D, R, R, OK);
		Assert.StartsWith("离下次领取还有", Txt("Canvas/giftPopup2/subInfo"));
		Assert.Equal("12", Txt("Canvas/headIcon/level"));
	}

	[Fact]
	public void ArrowsMoveWithinAndBetweenRows()
	{
		Open("home_new2");
		Transform strip = Play.Find("Canvas/chapters").transform;
		Keys(L, L);
		Assert.True(On("Canvas/chapters/arena/no_di_x"));
		for (int i = 0; i < 10; i++) Keys(R);
		Assert.True(On("Canvas/chapters/chapter8/no_di_x"));
		// Focus stops at the ends: ten Rights from the arena reach chapter 8, and the strip sits
		// at 8 × -275 = -2200, moving 275 units a step.
		Assert.Equal(8 * -275f, strip.localPosition.x);
		Keys(U, L);
		Assert.True(On("Canvas/menu/menu4/AE"));
		Keys(R);
		Assert.True(On("Canvas/menu/技能/AE"));
		Keys(D, D, L);
		Assert.True(On("Canvas/gifts/bag/gift3"));
		Keys(R);
		Assert.True(On("Canvas/gifts/bag/gift0"));
	}

	[Fact]
	public void EnterOnAChapterOrTheArena()
	{
		Crypto.Save_int_key("n48", 9);
		Open("home_new2");
		Keys(R, OK);
		// n48 at 9 leaves chapter 2 unfinished, so chapter 3 shows a tip instead of opening, and
		// Return closes it.
		Assert.Equal("完成前一章节后开启", Txt("Canvas/dialogTips/Text"));
		Keys(OK);
		Assert.Null(Play.Find("Canvas/dialogTips"));
		Assert.True(On("Canvas/chapters/chapter3/no_di_x"));
		Keys(L, L, L, OK);
		Assert.Equal("此功能暂未开放!", Txt("Canvas/dialogTips/Text"));
		Game.openPVP = true;
		Keys(BACK, OK);
		Assert.Equal("人物等级10级开放此功能!", Txt("Canvas/dialogTips/Text"));
		PlayerPrefs.SetInt("haveOpenFightArena", 1);
		Keys(BACK, OK);
		Assert.Equal("PVP", Play.Outside);
		PlayerPrefs.SetInt("haveOpenFightArena", 0);
		Open("home_new2");
		// With the arena flag 0, the arena opens the new_dialog scene instead of PVP.
		Keys(L, L, OK);
		Assert.Equal("new_dialog", Play.Scene);
		Open("home_new2");
		Keys(L, OK);
		Assert.Equal("MissionsScene", Play.Outside);
		Assert.Equal(0, Game.goMission);
	}

	[Fact]
	public void ComingBackFromAChapterSelectsIt()
	{
		Crypto.Save_int_key("n48", 20);
		Open("home_new2");
		Keys(L, OK);
		// The chapter chosen is kept in goMission, here 1, and the next open selects chapter 2
		// from it.
		Assert.Equal(1, Game.goMission);
		Open("home_new2");
		Assert.True(On("Canvas/chapters/chapter2/no_di_x"));
	}

	[Fact]
	public void EnterOnAMenuButtonLoadsItsScene()
	{
		string[] scenes = { "Skill", "new_weapon", "Status", "shop" };
		for (int i = 0; i < scenes.Length; i++) {
			Open("home_new2");
			Keys(U);
			for (int k = 0; k < i; k++) Keys(R);
			Keys(OK);
			// Some menu targets are reported as Play.Outside and some as Play.Scene, so whichever
			// is set is compared.
			Assert.Equal(scenes[i], Play.Outside ?? Play.Scene);
		}
	}

	[Fact]
	public void GiftPopupsOpenCloseAndArrive()
	{
		Open("home_new2");
		Keys(D, OK);
		Assert.True(On("Canvas/giftPopup0"));
		Keys(R);
		Assert.True(On("Canvas/gifts/bag/gift0"));
		Keys(BACK);
		Assert.False(On("Canvas/giftPopup0"));
		Assert.Null(Play.Find("Canvas/dialogConfirm"));
		Keys(R, R, OK);
		Assert.True(On("Canvas/giftPopup2"));
		Assert.False(On("Canvas/giftPopup2/dh_tc/PriceText"));

		// lostChangeGiftId is used up on open: 0 opens giftPopup1 and is reset to -1, and 10 opens
		// giftPopup3.
		Game.lostChangeGiftId = 0;
		Open("home_new2");
		Assert.True(On("Canvas/giftPopup1"));
		Assert.Equal(-1, Game.lostChangeGiftId);
		Game.lostChangeGiftId = 10;
		Open("home_new2");
		Assert.True(On("Canvas/giftPopup3"));
		// firstFailed 1 opens giftPopup1 once and becomes 2, so the next open shows no popup.
		Game.firstFailed = 1;
		Open("home_new2");
		Assert.True(On("Canvas/giftPopup1"));
		Assert.Equal(2, Game.firstFailed);
		Open("home_new2");
		Assert.False(On("Canvas/giftPopup1"));
	}

	[Fact]
	public void PaidGiftsGrantOnlyWhenPaid()
	{
		Open("home_new2");
		// The second Return asks billing for gift 0, which answers unpaid, so nothing is granted.
		Keys(D, OK, OK);
		Assert.Equal("购买失败", Txt("Canvas/dialogTips/Text"));
		Assert.Equal(0, Game.GameJade);
		Assert.Contains("新手礼包1 (1101) 15 unpaid", log.ToString());

		Billing.AnswerPaid(true);
		// Paid, gift 0 grants 50 jade, 1000 coin and two gems, and its level goes from 0 to 1,
		// which takes it off the row.
		Keys(OK, OK);
		Assert.Equal("购买成功", Txt("Canvas/dialogTips/Text"));
		Assert.Equal("x50", Txt("Canvas/dialogGetItem/jade/Text"));
		Assert.Equal(50, Game.GameJade);
		Assert.Equal(1000, Game.GameCoin);
		Assert.Equal(2, Gems());
		Assert.Equal("1_0_0", PlayerPrefs.GetString("giftSaveInfoBuyLevel"));
		Assert.False(On("Canvas/gifts/gift0"));

		Game.UnlockWeaponByIndex(0);
		Keys(OK, OK, OK, OK);
		Assert.Equal("new_weapon", Play.Scene);
		Assert.Equal(86, Game.GameJade);
		Assert.True(Game.GetCostumeUnlockState(0));
		Assert.Equal("x36", Txt("Canvas/dialogGetItem/jade/Text"));
		Assert.True(On("Canvas/dialogGetItem/COSTUME"));

		SpentDailyGift(Today, "0_0_1");
		Open("home_new2");
		Keys(D, R, OK, OK);
		Assert.Equal("x40", Txt("Canvas/dialogGetItem/jade/Text"));
		Assert.Equal(126, Game.GameJade);
		Assert.Equal("0_0_2", PlayerPrefs.GetString("giftSaveInfoBuyLevel"));
		Keys(OK, OK, OK, OK);
		Assert.Equal("0_0_3", PlayerPrefs.GetString("giftSaveInfoBuyLevel"));
		Assert.False(Play.Find("Canvas/giftPopup2/discount").activeSelf);
	}

	[Fact]
	public void DailyGiftIsFreeOnceADayAndResetsOnANewDay()
	{
		Open("home_new2");
		// At level 0 the daily gift is free: 18 jade and no billing line in the log.
		Keys(D, R, R, OK, OK);
		Assert.Equal(18, Game.GameJade);
		Assert.Equal("x18", Txt("Canvas/dialogGetItem/jade/Text"));
		Assert.Equal("0_0_1", PlayerPrefs.GetString("giftSaveInfoBuyLevel"));
		Assert.DoesNotContain("billing", log.ToString());

		SpentDailyGift("昨天", "0_0_3");
		Open("home_new2");
		Assert.Equal("0_0_0", PlayerPrefs.GetString("giftSaveInfoBuyLevel"));
		Assert.Equal(new Color(1, 1, 1), Play.Get<Image>("Canvas/gifts/gift2/b_01n").color);
		Assert.Equal("勾玉x18", Txt("Canvas/giftPopup2/item0/Text"));
	}

	[Fact]
	public void JadeGiftSpendsJadeOrOffersJade()
	{
		Game.GameJade = 25;
		Open("home_new2");
		// The jade gift costs 10 of the 25 jade, leaving 15; at 5 jade the same purchase goes to
		// billing for jade instead and fails unpaid.
		Keys(D, L, OK, OK);
		Assert.Equal(15, Game.GameJade);
		Assert.Equal(1, Gems());
		Assert.True(On("Canvas/dialogGetItem/jewel"));

		Game.GameJade = 5;
		Keys(OK, OK, OK, OK);
		Assert.Contains("20个勾玉 (1010) 10 unpaid", log.ToString());
		Assert.Equal("购买失败", Txt("Canvas/dialogTips/Text"));
		Assert.Equal(5, Game.GameJade);
	}

	[Fact]
	public void BackAsksBeforeQuitting()
	{
		Crypto.Save_int_key("n48", 5);
		Open("home_new2");
		Keys(BACK, L, OK);
		Assert.Null(Play.Find("Canvas/dialogConfirm"));
		Keys(BACK, BACK);
		Assert.Null(Play.Find("Canvas/dialogConfirm"));
		Assert.False(Host.quitRequested);
		Keys(BACK);
		Assert.True(On("Canvas/dialogConfirm/确定/xz"));
		Keys(OK);
		Assert.True(Host.quitRequested);
		Assert.Contains("DCCoin.setCoinNum: 4 CompleteMaxLevel", log.ToString());

		// Under the shiboyun channel the confirm dialog opens on 取消 instead of 确定, so Return
		// closes it without quitting.
		PublishConfig.init(14, null, "shiboyun", null, null, null, null);
		Open("home_new2");
		Keys(BACK);
		Assert.True(On("Canvas/dialogConfirm/取消/xz"));
		Keys(OK);
		Assert.Null(Play.Find("Canvas/dialogConfirm"));
		Assert.False(Host.quitRequested);
	}

	[Fact]
	public void GiftStatesFollowTheSave()
	{
		Open("home_new2");
		MainScene main = Play.Get<MainScene>("Canvas");
		// Each call writes the levels first, so the state depends only on the string passed, the
		// gift and the rest of the save such as n48 and n47.
		Func<string, int, int> state = (levels, gift) => {
			PlayerPrefs.SetString("giftSaveInfoBuyLevel", levels);
			return main.CheckGiftLevelState(gift);
		};
		Assert.Equal(-1, state("1_0_0", 0));
		Crypto.Save_int_key("n48", 7);
		Assert.Equal(1, state("1_0_0", 0));
		Assert.Equal(-1, state("2_0_0", 0));
		Crypto.Save_int_key("n48", 13);
		Assert.Equal(2, state("2_0_0", 0));
		Assert.Equal(-1, state("3_0_0", 0));
		Assert.Equal(2, state("0_0_2", 2));
		Assert.Equal(-2, state("0_0_3", 2));

		Crypto.Save_int_key("n47", 12);
		Assert.Equal(31, state("0_0_0", 1));
		Game.UnlockWeaponByIndex(2);
		Assert.Equal(31, state("0_0_0", 1));
		Game.UnlockCostumeByIndex(2);
		Assert.Equal(-1, state("0_0_0", 1));
		Crypto.Save_int_key("n47", 45);
		Assert.Equal(101, state("0_0_0", 1));
	}
}
