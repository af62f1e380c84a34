/*
 * Scene tests for the stat training, weapon shop and forge screens. Each test seeds prefs, opens a
 * scene, presses keys, then checks texts, visibility, coin and saved arrays. They also check which
 * scene or level is asked for next.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrainAndWeaponTests : GameTest
{
	[Fact]
	public void TrainingShowsEachStat()
	{
		// n20 holds one training level per stat; 10 is the maximum and shows as "Lv.Max".
		PlayerPrefsX.SetIntArray("n20", new int[] { 0, 3, 10, 0, 0, 0 });
		Open("Status");
		string[] names = { "命中", "耐久力", "暴击", "回避", "幸运", "生命" };
		for (int i = 0; i < 6; i++) Assert.Equal(names[i], Txt("Canvas/list/row" + i + "/name"));
		Assert.Equal("未训练", Txt("Canvas/list/row0/name (1)"));
		Assert.Equal("Lv.3", Txt("Canvas/list/row1/name (1)"));
		Assert.Equal("Lv.Max", Txt("Canvas/list/row2/name (1)"));
		// Level 0 costs 200; after the key presses the panel shows row 1, where level 3 costs 3200
		// and the value grows from +9 to +12.
		Assert.Equal("200", Txt("Canvas/cost"));
		Assert.Equal("未训练", Txt("Canvas/level"));
		Assert.Equal("增加命中率", Txt("Canvas/effect"));
		Keys(U, D);
		Assert.Equal("耐久力", Txt("Canvas/trainName"));
		Assert.Equal("减少受到的伤害", Txt("Canvas/trainDesc"));
		Assert.Equal("3200", Txt("Canvas/cost"));
		Assert.Equal("+9", Txt("Canvas/curValue"));
		Assert.Equal("+12", Txt("Canvas/nextValue"));
		Assert.True(On("Canvas/arrow0"));
		// On a maxed row the cost is blank, the total value is shown and the train button is
		// hidden.
		Keys(D);
		Assert.Equal("", Txt("Canvas/cost"));
		Assert.Equal("+10", Txt("Canvas/value"));
		Assert.False(On("Canvas/train"));
		Keys(D, D, D, D);
		Assert.True(On("Canvas/list/row5/xz"));
		// The list scrolls one 114.4-unit step per row: at row 5 its y is -865 + 572 = -293.
		Assert.Equal(-865 + 5 * 114.4f, Play.Find("Canvas/list").transform.localPosition.y, 3);
	}

	[Fact]
	public void EnterTrainsAndBackLeaves()
	{
		Game.GameCoin = 1000;
		PlayerPrefsX.SetIntArray("n20", new int[] { 0, 0, 10, 0, 0, 1 });
		Open("Status");
		// Training row 0 at level 0 spends 200 of the 1000 coin.
		Keys(OK);
		Assert.Equal(800, Game.GameCoin);
		Assert.Equal("800", Txt("Canvas/coin"));
		Assert.Equal("Lv.1", Txt("Canvas/list/row0/name (1)"));
		// Row 2 is already maxed, so OK leaves n20 unchanged.
		Keys(D, D, OK);
		Assert.Equal(new int[] { 1, 0, 10, 0, 0, 1 }, PlayerPrefsX.GetIntArray("n20"));
		// Row 5 going from level 1 to 2 spends the remaining 800 coin.
		Keys(D, D, D, OK);
		Assert.Equal(new int[] { 1, 0, 10, 0, 0, 2 }, PlayerPrefsX.GetIntArray("n20"));
		Assert.Equal(100, Crypto.Load_int_key("n26"));
		// Short of coin, nothing is trained.
		Assert.Equal(0, Game.GameCoin);
		Keys(OK);
		Assert.Equal(2, PlayerPrefsX.GetIntArray("n20")[5]);
		Assert.Equal("Lv.2", Txt("Canvas/list/row5/name (1)"));
		Keys(BACK);
		Assert.Equal("MainScene", Play.Scene);
	}

	[Fact]
	public void WeaponShopShowsTheRewardOnceAndMoves()
	{
		// Each entry reads index_kind_count; NeedDialog makes the reward dialog show on entry.
		PlayerPrefsX.SetStringArray("ItemInfo", new string[] { "0_WEAPON_3", "1_jade_32" });
		PlayerPrefs.SetInt("NeedDialog", 1);
		Play.Open("new_weapon");
		// The NPC slides in for about a second, and the tip appears only once it stops at -375.
		Play.Run(0.5f);
		Assert.False(On("Canvas/tip"));
		Assert.True(Play.Find("Canvas/npc_shop").transform.localPosition.x > -775f);
		Play.Run(0.5f);
		Assert.True(On("Canvas/tip"));
		Assert.Equal(-375f, Play.Find("Canvas/npc_shop").transform.localPosition.x);
		Assert.Equal("x3", Txt("Canvas/dialogGetItem/WEAPON/Text"));
		Assert.Equal("x32", Txt("Canvas/dialogGetItem/jade/Text"));
		Assert.Equal("武器,防具购买后需要装备才有效！", Txt("Canvas/dialogGetItem/Tip"));
		// OK closes the dialog; left from item 0 wraps to item 3.
		Keys(OK, L);
		Assert.True(On("Canvas/item3/xuanzhong"));
		Keys(R);
		Assert.True(On("Canvas/item0/ui_weapon/AE"));
		// Item 1 opens the cash shop on kind 5, item 2 on kind 6, and item 0 goes to Forge.
		Keys(R, OK);
		Assert.Equal("new_cashShop", Play.Outside);
		Assert.Equal(5, Crypto.Load_int_key("cashshopkind"));

		Open("new_weapon");
		// The reward dialog shows only once.
		Assert.Null(Play.Find("Canvas/dialogGetItem"));
		Keys(R, R, OK);
		Assert.Equal(6, Crypto.Load_int_key("cashshopkind"));
		Open("new_weapon");
		Keys(OK);
		Assert.Equal("Forge", Play.Scene);
		Open("new_weapon");
		// Back requests the home level on key release, not on press.
		Host.Frame(new[] { BACK }, null);
		Assert.Null(Host.levelRequested);
		Host.Frame(null, new[] { BACK });
		Assert.Equal("home_new2", Host.levelRequested);
	}

	[Fact]
	public void ForgeListsTheWeapons()
	{
		// n47 is set to 5; row 1 can be bought and row 2 asks for Lv.10.
		Crypto.Save_int_key("n47", 5);
		Open("Forge");
		Assert.Equal("魔神大剑", Txt("Canvas/list/row0/name"));
		Assert.Equal("明王剑", Txt("Canvas/list/row9/name"));
		Assert.Equal("可购买", Txt("Canvas/list/row1/name (1)"));
		Assert.Equal("需要Lv.10", Txt("Canvas/list/row2/name (1)"));
		Assert.Equal("58 - 73", Txt("Canvas/attack"));
		Assert.Equal("6.0", Txt("Canvas/speed"));
		Assert.Equal("近身攻击", Txt("Canvas/range"));
		Assert.Equal("无", Txt("Canvas/special"));
		Assert.True(On("Canvas/buy"));
		Keys(D, D);
		Assert.Equal("黑作大刀", Txt("Canvas/weapon"));
		Assert.Equal("44 - 55", Txt("Canvas/attack"));
		Assert.Equal("攻击吸血", Txt("Canvas/special"));
		Assert.Equal("kind1", Play.Get<Image>("Canvas/kind").sprite.name);
		Game.UnlockWeaponByIndex(2);
		Open("Forge");
		Assert.Equal("已拥有", Txt("Canvas/list/row2/name (1)"));
		Keys(D, D);
		Assert.True(On("Canvas/equip"));
	}

	[Fact]
	public void ForgeBuysEquipsAndForges()
	{
		Open("Forge");
		// The first OK buys row 0, the second equips it and writes its stats, minimum attack 58
		// and maximum 73 among them.
		Keys(OK);
		Assert.Equal(1, PlayerPrefsX.GetIntArray("n40")[0]);
		Assert.Equal("已拥有", Txt("Canvas/list/row0/name (1)"));
		Keys(OK);
		Assert.Equal(6, Crypto.Load_int_key("n44"));
		Assert.Equal(16, Crypto.Load_int_key("n34"));
		Assert.Equal(73, Crypto.Load_int_key("n31"));
		Assert.Equal(58, Crypto.Load_int_key("n04"));
		Assert.Equal(6, Crypto.Load_int_key("n35"));
		Assert.Equal(40, Crypto.Load_int_key("n38"));
		Assert.True(On("Canvas/forge"));

		Keys(OK);
		Assert.True(On("Canvas/forge0"));
		Assert.True(On("Canvas/shade"));
		Keys(D);
		Assert.Equal("魔神大剑", Txt("Canvas/weapon"));
		Keys(BACK);
		Assert.False(On("Canvas/forge0"));
		Keys(OK, OK, BACK);
		Assert.True(On("Canvas/forge0"));
		// Forging row 0 raises weapon_level[6] to 1 and its attack range by 7 at both ends.
		Keys(OK, OK);
		Assert.True(On("Canvas/forge2"));
		Assert.Equal(1, PlayerPrefsX.GetIntArray("weapon_level")[6]);
		Assert.Equal("58 - 73", Txt("Canvas/forge3/Text (6)"));
		Assert.Equal("65 - 80", Txt("Canvas/forge3/Text (9)"));
		Assert.Equal(80, Crypto.Load_int_key("n31"));
		Keys(BACK);
		Assert.True(On("Canvas/forge3"));
		Keys(OK);
		Assert.False(On("Canvas/forge3"));
		Assert.Equal("魔神大剑+1", Txt("Canvas/weapon"));
		Host.Frame(new[] { BACK }, null);
		Assert.Equal("new_weapon", Host.levelRequested);

		int[] levels = PlayerPrefsX.GetIntArray("weapon_level");
		levels[6] = 10;
		PlayerPrefsX.SetIntArray("weapon_level", levels);
		Open("Forge");
		// At forge level 10, OK no longer opens the forge dialog.
		Keys(OK);
		Assert.False(On("Canvas/forge0"));
		Assert.False(On("Canvas/shade"));
	}
}
