/*
 * Drives the new_dialog scene with key presses and checks its text, portraits and where it leads:
 * which script plays for each value of Game.guideBattle, Game.firstFailed and the
 * haveOpenFightArena flag, and the sword choice, paid and unpaid. Each test starts from GameTest's
 * reset state, with billing unpaid; ToTheChoice reaches the choice by opening the script for
 * guideBattle 2 and pressing Return three times.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests : GameTest
{
	[Fact]
	public void LinesTypeOutThenGoOnToTheNextScene()
	{
		Game.guideBattle = 0;
		Play.Open("new_dialog");
		// Half a second types only part of the first line; Return then shows it whole, with the
		// continue marker, without moving on.
		Play.Run(0.5f);
		Assert.Equal("曹操", Txt("Canvas/name"));
		Assert.StartsWith("一路", Txt("Canvas/context"));
		Assert.NotEqual("一路辛苦！我们来扫荡周边的敌人怎么样", Txt("Canvas/context"));
		Assert.False(On("Canvas/continue"));
		Keys(KeyCode.Return);
		Assert.Equal("一路辛苦！我们来扫荡周边的敌人怎么样", Txt("Canvas/context"));
		Assert.True(On("Canvas/continue"));
		Assert.Equal("chara0", Play.Get<Image>("Canvas/chara0").sprite.name);
		Assert.Equal("name1", Play.Get<Image>("Canvas/namePos0/namePlate").sprite.name);
		Assert.False(On("Canvas/chara1"));
		Keys(D);
		Assert.Equal("夏侯惇", Txt("Canvas/name"));
		Assert.Equal("chara5", Play.Get<Image>("Canvas/chara1").sprite.name);
		// The second speaker's entrance dims the first portrait to 144/255 in each channel.
		Assert.Equal(new Color(144f / 255f, 144f / 255f, 144f / 255f), Play.Get<Image>("Canvas/chara0").color);
		Keys(OK);
		Assert.True(On("Canvas/action0"));
		// The save is checked both before and after the last press, so its values are shown to be
		// written only when the dialogue ends.
		for (int i = 0; i < 7; i++) Keys(OK);
		Assert.Equal("好吧，我的小宇宙要爆发了！", Txt("Canvas/context"));
		Assert.Equal(0, Crypto.Load_int_key("n49"));
		Keys(OK);
		Assert.Equal("Loading2", Play.Outside);
		Assert.Equal(1, Game.guideBattle);
		Assert.Equal(1, Crypto.Load_int_key("n49"));
		Assert.Equal(100, Crypto.Load_int_key("cur_stage_index"));
		Assert.Equal(11, Crypto.Load_int_key("cur_stage_kind"));
	}

	[Fact]
	public void TheScriptFollowsTheGuideAndTheArena()
	{
		Game.guideBattle = 1;
		Open("new_dialog");
		Assert.Equal("是不是感觉很强大？我来教你更强大的技能！", Txt("Canvas/context"));
		Keys(OK, OK, OK);
		Assert.Equal("Skill", Play.Outside);

		Game.guideBattle = 3;
		Game.firstFailed = 1;
		Open("new_dialog");
		Assert.Equal("怎么被打败了，灰头土脸的。", Txt("Canvas/context"));
		Game.firstFailed = 0;
		PlayerPrefs.SetInt("haveOpenFightArena", 0);
		Open("new_dialog");
		Assert.Equal("又来了个新人，肯定是个战斗力5的。。。", Txt("Canvas/context"));
		for (int i = 0; i < 9; i++) Keys(OK);
		Assert.Equal("PVP", Play.Outside);
	}

	static void ToTheChoice()
	{
		Game.guideBattle = 2;
		Open("new_dialog");
		Keys(OK, OK, OK);
	}

	[Fact]
	public void TheSwordChoiceShowsAndGoesOnWhenUnpaid()
	{
		ToTheChoice();
		Assert.Equal("我要直接买下[魔神大剑]", Txt("Canvas/choices/choice0"));
		Assert.Equal("暂时不买", Txt("Canvas/choices/choice1"));
		Keys(D);
		Assert.Equal(1f, Play.Find("Canvas/choices/choice1").transform.localScale.x);
		Assert.Equal(0.8f, Play.Find("Canvas/choices/choice0").transform.localScale.x);
		// Down, Up then Return picks the sword; billing answers unpaid, so the dialogue closes
		// without giving it.
		Keys(D, U, OK);
		Assert.Contains("魔神大剑 (1100) 15 unpaid", log.ToString());
		Assert.False(On("Canvas/choices"));
		Assert.Equal("那么，后会有期", Txt("Canvas/context"));
		Keys(OK);
		Assert.Equal("home_new2", Play.Scene);
		Assert.Equal(3, PlayerPrefs.GetInt("guideBattle"));
		Assert.False(Game.GetWeaponUnlockState(0));
	}

	[Fact]
	public void BuyingTheSwordGivesItAndANewClosingLine()
	{
		Billing.AnswerPaid(true);
		ToTheChoice();
		Keys(OK);
		Assert.Equal("拿着它去建立更多的战功吧", Txt("Canvas/context"));
		Assert.True(Game.GetWeaponUnlockState(0));
		Assert.Equal(6, Crypto.Load_int_key("n44"));
		Assert.Equal(16, Crypto.Load_int_key("n34"));

		ToTheChoice();
		Keys(D, OK);
		Assert.Equal("那么，后会有期", Txt("Canvas/context"));
	}
}
