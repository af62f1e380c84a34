/*
 * Unit tests for the skill panel, hair trail, remote-key mapping, the focus grid, the product
 * catalogue and publish settings. They are driven through the GameTest helpers Host.Frame and
 * Play.Run. Scene objects are built by hand, saved prefs are seeded before each component is
 * created, and the tests assert on child objects, sprites, texts and prefs afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Lets a test read Keyboard state from inside Update, during the frame Host.Frame runs with keys
/// held or released.
/// </summary>
public class KeyProbe : MonoBehaviour
{
	/// <summary>
	/// Must be set before the frame runs, since Update calls it without a null check.
	/// </summary>
	public Func<bool> read;
	public bool seen;

	/// <summary>
	/// Overwritten every Update, so seen holds the value from the last frame only.
	/// </summary>
	void Update() { seen = read(); }
}

public class PartsTests : GameTest
{
	// The skill panel as the battle scene holds it: five slots, each with "Select" and "Skill".
	static SkillPanel Panel()
	{
		GameObject root = new GameObject("SkillPanel");
		root.transform.localPosition = new Vector3(710f, 90f);
		for (int i = 0; i < 5; i++) {
			Transform slot = new GameObject("slot" + i).transform;
			slot.SetParent(root.transform);
			GameObject select = new GameObject("Select");
			select.transform.SetParent(slot);
			select.SetActive(false);
			GameObject skill = new GameObject("Skill");
			skill.transform.SetParent(slot);
			skill.AddComponent<Image>();
			GameObject text = new GameObject("Text");
			text.transform.SetParent(skill.transform);
			text.AddComponent<Text>();
		}
		SkillPanel panel = root.AddComponent<SkillPanel>();
		// One frame lets SkillPanel set itself up, which the assertions below need to see as
		// loaded from the saved skill_slot.
		Host.Frame();
		return panel;
	}

	static Transform Slot(SkillPanel panel, int i) { return panel.transform.GetChild(i); }
	static string Count(SkillPanel panel, int i) { return Slot(panel, i).FindChild("Skill").GetComponentInChildren<Text>().text; }
	static Sprite Icon(SkillPanel panel, int i) { return Slot(panel, i).FindChild("Skill").GetComponent<Image>().sprite; }
	static bool Selected(SkillPanel panel, int i) { return Slot(panel, i).FindChild("Select").gameObject.activeSelf; }

	[Fact]
	public void SkillPanelSlidesSelectsAndCounts()
	{
		// Saved ids 3 and 7 fill slots 0 and 2; -1 marks an empty slot, so slots 1 and 3 start
		// empty.
		PlayerPrefsX.SetIntArray("skill_slot", new int[] { 3, -1, 7, -1 });
		SkillPanel panel = Panel();
		// The icon sprite is named after the id plus one: id 3 shows as "sk_4".
		Assert.Equal("sk_4", Icon(panel, 0).name);
		Assert.Equal("1", Count(panel, 0));
		Assert.Null(Icon(panel, 1));
		// Show(true) puts the selection on the last slot, index 4.
		panel.Show(true);
		Assert.True(Selected(panel, 4));
		Play.Run(0.5f);
		// Half a second of sliding moves the panel from 710 to 590, 120 units in, and the game
		// stays paused.
		Assert.Equal(590f, panel.transform.localPosition.x);
		Assert.Equal(0f, Time.timeScale);
		// Hide(true) restores time and the resting x at once, with no slide out.
		panel.Hide(true);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(710f, panel.transform.localPosition.x);
		Assert.False(panel.Showing);
		// Show() and Hide() without the flag animate: Showing stays true until the half-second
		// slide out has finished.
		panel.Show();
		Play.Run(0.5f);
		panel.Hide();
		Assert.True(panel.Showing);
		Play.Run(0.5f);
		Assert.False(panel.Showing);
		Assert.Equal(710f, panel.transform.localPosition.x);

		// Moving forward from slot 4 wraps to slot 0, whose skill index is 0.
		panel.MoveSelect(false, 5);
		Assert.True(Selected(panel, 0));
		Assert.Equal(0, panel.GetSkillIndex());
		// Empty slot 1 is skipped, so slot 2 follows slot 0 and counts as skill index 1.
		panel.MoveSelect(false, 5);
		Assert.True(Selected(panel, 2));
		Assert.Equal(1, panel.GetSkillIndex());
		panel.MoveSelect(true, 5);
		Assert.True(Selected(panel, 0));
		// Moving back from slot 0 wraps to slot 4, which reports skill index 5.
		panel.MoveSelect(true, 5);
		Assert.True(Selected(panel, 4));
		Assert.Equal(5, panel.GetSkillIndex());
		// With 4 as the second argument, moving back from slot 4 lands on slot 2.
		panel.MoveSelect(true, 4);
		Assert.True(Selected(panel, 2));

		// Adding id 7, already in slot 2, only raises its count to 2; new ids 9 and 11 then take
		// the free slots 3 and 1.
		panel.PlusSkillCount(7);
		Assert.Equal("2", Count(panel, 2));
		panel.PlusSkillCount(9);
		Assert.Equal("sk_10", Icon(panel, 3).name);
		panel.PlusSkillCount(11);
		Assert.Equal("sk_12", Icon(panel, 1).name);
		// With no empty slot left, id 12 is not placed and no count changes.
		panel.PlusSkillCount(12);
		Assert.Equal(new[] { "1", "1", "2", "1" }, new[] { Count(panel, 0), Count(panel, 1), Count(panel, 2), Count(panel, 3) });
		// Reducing acts on the selected slot 2: 2 drops to 1, then to an empty slot, and a further
		// call leaves it empty.
		panel.ReduceSkillCount();
		Assert.Equal("1", Count(panel, 2));
		panel.ReduceSkillCount();
		Assert.Equal("", Count(panel, 2));
		Assert.Null(Icon(panel, 2));
		panel.ReduceSkillCount();
		Assert.Equal("", Count(panel, 2));

		// Depositing id 3 moves it out of slot 0 into the emptied slot 2, and the saved array
		// shows only that move.
		panel.DepositedSkill(3);
		Assert.Equal(new int[] { -1, -1, 3, -1 }, PlayerPrefsX.GetIntArray("skill_slot"));
		Assert.Null(Icon(panel, 0));
		Assert.Equal("sk_4", Icon(panel, 2).name);
	}

	[Fact]
	public void SkillPanelWithNothingSavedStartsEmpty()
	{
		SkillPanel panel = Panel();
		Assert.Null(Icon(panel, 1));
		Assert.Equal("", Count(panel, 1));
		// With no saved prefs, the deposited id goes into the first slot of a four-entry array.
		panel.DepositedSkill(5);
		Assert.Equal(new int[] { 5, -1, -1, -1 }, PlayerPrefsX.GetIntArray("skill_slot"));
		// Selection stays on slot 4 in both directions here.
		panel.MoveSelect(false, 5);
		Assert.True(Selected(panel, 4));
		panel.MoveSelect(true, 5);
		Assert.True(Selected(panel, 4));
	}

	[Fact]
	public void HairTrailShowsWhileTheCharacterMoves()
	{
		GameObject character = new GameObject("cha");
		Cha_Control control = character.AddComponent<Cha_Control>();
		GameObject hair = new GameObject("hair");
		hair.transform.SetParent(new GameObject("head").transform);
		// The hair sits two levels under the object holding Cha_Control: character, then head,
		// then hair.
		hair.transform.parent.SetParent(character.transform);
		TrailRenderer trail = hair.AddComponent<TrailRenderer>();
		hair.AddComponent<Hair>();
		Host.Frame();
		Assert.False(trail.enabled);
		// Move state 2 turns the trail on; state 1, like the initial state, leaves it off.
		control.chamovestat = 2;
		Host.Frame();
		Assert.True(trail.enabled);
		control.chamovestat = 1;
		Host.Frame();
		Assert.False(trail.enabled);
	}

	/// <summary>
	/// Each call clears the host first, so a probe from an earlier call cannot take part, then runs
	/// one frame with the given keys down and up.
	/// </summary>
	static bool Seen(Func<bool> read, KeyCode[] down, KeyCode[] up = null)
	{
		Host.Clear();
		KeyProbe probe = new GameObject("probe").AddComponent<KeyProbe>();
		probe.read = read;
		Host.Frame(down, up);
		return probe.seen;
	}

	[Fact]
	public void KeyboardReadsTheRemote()
	{
		KeyCode[] enter = { KeyCode.Return };
		Assert.True(Seen(() => Keyboard.isKeyDownEnter, enter));
		Assert.True(Seen(() => Keyboard.isKeyDownEnter, new[] { KeyCode.KeypadEnter }));
		// JoystickButton0 also counts as enter, here read as a press.
		Assert.True(Seen(() => Keyboard.isKeyPressEnter, new[] { KeyCode.JoystickButton0 }));
		Assert.False(Seen(() => Keyboard.isKeyDownEnter, new[] { KeyCode.LeftArrow }));
		Assert.True(Seen(() => Keyboard.isKeyUpEnter, null, enter));
		Assert.True(Seen(() => Keyboard.isKeyDownLeft && Keyboard.isKeyPressLeft, new[] { KeyCode.LeftArrow }));
		Assert.True(Seen(() => Keyboard.isKeyUpDown, null, new[] { KeyCode.DownArrow }));
		Assert.True(Seen(() => Keyboard.isKeyDownMenu, new[] { KeyCode.Menu }));
		Assert.False(Seen(() => Keyboard.isKeyDownMenu, new[] { KeyCode.Alpha1 }));
		Assert.True(Seen(() => Keyboard.isKeyDownNum3, new[] { KeyCode.Keypad3 }));
		Assert.True(Seen(() => Keyboard.isKeyDownBack, new[] { KeyCode.Escape }));

		// Under the "shiboyun" channel, enter is reported on release rather than on press, and
		// menu moves from the Menu key to Alpha1 for key-down.
		PublishConfig.init(14, null, "shiboyun", null, null, null, null);
		Assert.False(Seen(() => Keyboard.isKeyDownEnter, enter));
		Assert.True(Seen(() => Keyboard.isKeyDownEnter, null, enter));
		Assert.True(Seen(() => Keyboard.isKeyDownMenu, new[] { KeyCode.Alpha1 }));
		Assert.False(Seen(() => Keyboard.isKeyDownMenu, new[] { KeyCode.Menu }));
		Assert.True(Seen(() => Keyboard.isKeyUpMenu, null, new[] { KeyCode.Menu }));

		// With the web view shown, Escape is not seen as back unless isPayWithSDK is also set.
		PayCenter.Instance.bShowedWebView = true;
		Assert.False(Seen(() => Keyboard.isKeyDownBack, new[] { KeyCode.Escape }));
		PayCenter.isPayWithSDK = true;
		Assert.True(Seen(() => Keyboard.isKeyDownBack, new[] { KeyCode.Escape }));
	}

	[Fact]
	public void KeyMapMovesFocusOverTheGrid()
	{
		// Nine cells in rows of three; movement wraps within the row or column: right from 2 gives
		// 0, up from 0 gives 6.
		KeyMap map = new KeyMap(9, 3);
		Assert.Equal(0, map.getNext(KeyMap.Direct.RIGHT, 2));
		Assert.Equal(2, map.getNext(KeyMap.Direct.LEFT, 0));
		Assert.Equal(4, map.getNext(KeyMap.Direct.DOWN, 1));
		Assert.Equal(6, map.getNext(KeyMap.Direct.UP, 0));
		Assert.Equal(0, map.getNext(KeyMap.Direct.DOWN, 6));
		// A banned cell is skipped in both directions: right from 0 reaches 2.
		map.ban(1);
		Assert.True(map.isBaned(1));
		Assert.Equal(2, map.getNext(KeyMap.Direct.RIGHT, 0));
		Assert.Equal(0, map.getNext(KeyMap.Direct.LEFT, 2));
		map.deBan(1);
		Assert.Equal(1, map.getNext(KeyMap.Direct.RIGHT, 0));
		// With edge set, moves at a border leave focus where it is instead of wrapping.
		map.edge = true;
		Assert.Equal(2, map.getNext(KeyMap.Direct.RIGHT, 2));
		Assert.Equal(0, map.getNext(KeyMap.Direct.LEFT, 0));
		Assert.Equal(0, map.getNext(KeyMap.Direct.UP, 0));
		Assert.Equal(6, map.getNext(KeyMap.Direct.DOWN, 6));

		// A single column wraps top to bottom and back.
		KeyMap column = new KeyMap(4, 1);
		Assert.Equal(3, column.getNext(KeyMap.Direct.UP, 0));
		Assert.Equal(0, column.getNext(KeyMap.Direct.DOWN, 3));
		Assert.Equal(2, column.getNext(KeyMap.Direct.DOWN, 1));

		Hashtable custom = new Hashtable();
		// Targets may be ints or numeric strings; a direction or cell missing from the table keeps
		// the current index.
		custom["0"] = new Hashtable { { "right", 5 }, { "down", "7" } };
		KeyMap customed = new KeyMap(custom);
		Assert.Equal(5, customed.getNext(KeyMap.Direct.RIGHT, 0));
		Assert.Equal(7, customed.getNext(KeyMap.Direct.DOWN, 0));
		Assert.Equal(0, customed.getNext(KeyMap.Direct.LEFT, 0));
		Assert.Equal(3, customed.getNext(KeyMap.Direct.UP, 3));
		// Banning has no effect on a map built from a table.
		customed.ban(0);
		Assert.False(customed.isBaned(0));
	}

	[Fact]
	public void ProductConfigLooksUpTheCatalogue()
	{
		Assert.Equal(50, ProductConfig.getProductItem(Product.GIFT_LV_2).price);
		Assert.Equal("1112", ProductConfig.getProductItem(Product.GIFT_LV_2).itemID);
		Assert.Equal("戒指", ProductConfig.getProductItem(Product.ACCE_2).name);
		Assert.Equal(Product.JADE_0, ProductConfig.getProductItem("1010").productID);
		Assert.Equal(Product.NONE, ProductConfig.getProductItem("1010x").productID);
		// While Game.isShiboyun is still false, lookup by this id yields NONE, though the same id
		// maps to JADE_0 once the flag is set.
		Assert.Equal(Product.NONE, ProductConfig.getProductItemBySBYid("PDKZSG17032716").productID);
		Assert.Equal("元", ProductConfig.getPriceUnit());
		Game.isShiboyun = true;
		Assert.Equal("云币", ProductConfig.getPriceUnit());
		Assert.Equal("PDKZSG17032716", ProductConfig.getShiboyunProductID(Product.JADE_0));
		// Products with no id under this channel give null.
		Assert.Null(ProductConfig.getShiboyunProductID(Product.GIFT_DL_0));
		Assert.Null(ProductConfig.getShiboyunProductID(Product.COIN_1));
	}

	[Fact]
	public void PublishConfigInitKeepsEarlierValues()
	{
		List<string> got = null;
		int calls = 0;
		// Before any init the callback is not called.
		PublishConfig.getLogos(l => { got = l; calls++; });
		Assert.Equal(0, calls);
		List<string> logos = new List<string> { "logo_a", "logo_b" };
		// The first init hands the logo list to the waiting callback as the same instance.
		PublishConfig.init(7, "", "tv2", "pay2", "pkg", "http://cb", "http://req", logos);
		Assert.Same(logos, got);
		// Null or empty arguments keep the earlier values, the waiting callback does not fire
		// again, and only the game id changes to "8".
		PublishConfig.init(8, null, "", null, "", null, null);
		Assert.Equal(1, calls);
		Assert.Equal("tv2", PublishConfig.CHANNEL);
		Assert.Equal("pay2", PublishConfig.PAY_CHANNEL);
		Assert.Equal("pkg", PublishConfig.PACKAGE_NAME);
		Assert.Equal("http://cb", PublishConfig.CALLBACKURL);
		Assert.Equal("http://req", PublishConfig.GETREQUIRE_URL);
		Assert.Equal("8", PublishConfig.GAMEID);
		Assert.False(PublishConfig.IsDevMode);
		Assert.Contains("PConfigs.onAppStart: channel tv2", log.ToString());
		// After init, getLogos calls back at once: 1 + 10 = 11.
		PublishConfig.getLogos(l => calls += 10);
		Assert.Equal(11, calls);
		string url = PublishConfig.CONFIG_URL;
		// The "dev_box" channel turns on dev mode and swaps the config url for one on the
		// operation host.
		PublishConfig.init(8, null, "dev_box", null, null, null, null);
		Assert.True(PublishConfig.IsDevMode);
		Assert.NotEqual(url, PublishConfig.CONFIG_URL);
		Assert.StartsWith("http://operation.", PublishConfig.CONFIG_URL);
	}

	[Fact]
	public void PublishConfigReadsTheProxy()
	{
		// Ports may come as JSON numbers or as numeric strings.
		PublishConfig.initProxy(JsonMapper.ToObject("{\"host\":\"proxy.local\",\"portHttp\":8080,\"portSocket\":\"9000\",\"portHttps\":\"8443\",\"user\":\"u\",\"password\":\"p\"}"));
		PublishConfig.Proxy proxy = PublishConfig.GetProxy;
		Assert.Equal("proxy.local", proxy.host);
		Assert.Equal(8080, proxy.portHttp);
		Assert.Equal(9000, proxy.portSocket);
		Assert.Equal(8443, proxy.portHttps);
		Assert.Equal("p", proxy.password);
		// A boolean port reads as 0, as does a missing one; user comes back null although given,
		// with no password in this JSON.
		PublishConfig.initProxy(JsonMapper.ToObject("{\"host\":\"h2\",\"portHttp\":\"81\",\"portSocket\":true,\"user\":\"u\"}"));
		Assert.Equal(81, PublishConfig.GetProxy.portHttp);
		Assert.Equal(0, PublishConfig.GetProxy.portSocket);
		Assert.Equal(0, PublishConfig.GetProxy.portHttps);
		Assert.Null(PublishConfig.GetProxy.user);
		proxy = PublishConfig.GetProxy;
		// Neither an object without portSocket nor an array replaces the current proxy, so
		// GetProxy returns the same instance.
		PublishConfig.initProxy(JsonMapper.ToObject("{\"host\":\"h3\",\"portHttp\":82}"));
		PublishConfig.initProxy(JsonMapper.ToObject("[1,2]"));
		Assert.Same(proxy, PublishConfig.GetProxy);
		// A non-numeric string port throws FormatException.
		Assert.Throws<FormatException>(() => PublishConfig.initProxy(JsonMapper.ToObject("{\"host\":\"h\",\"portHttp\":\"x\",\"portSocket\":1}")));
	}
}
