/*
 * Open picks a builder by scene name, clears the host's objects and runs it. Each builder makes a
 * root Canvas, adds the screen's script and fills its public fields with named children, whose
 * names form the paths that Path and Find work with. Run and Key drive Host.Frame. After every
 * frame, Frame checks the host's quit and level requests, so a scene asked for mid-run is built at
 * once and the remaining frames play in it. Scene and Outside stay readable by the caller to tell
 * what is on screen or why play stopped; Open must run before Run or Key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each screen's objects in code, as the Unity scene would hold them, with
/// blank placeholder sprites, and plays its frames. The tests build their scenes with it too.
/// </summary>
public static class Play
{
	// The scene on screen, and a scene asked for that isn't part of this project.
	public static string Scene;
	/// <summary>
	/// Set only by an Open whose name has no builder, which leaves Scene at the previous screen;
	/// the next successful Open clears it.
	/// </summary>
	public static string Outside;

	/// <summary>
	/// home_new2 and MainScene build the same home screen; lookups are case-sensitive, so
	/// "mainscene" ends up in Outside.
	/// </summary>
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> {
		{ "home_new2", Home }, { "MainScene", Home }, { "new_dialog", Dialog },
		{ "Status", Train }, { "new_weapon", WeaponShop }, { "Forge", Forge },
	};

	// Clears the scene and builds the one named; false when it isn't part of this project.
	public static bool Open(string name)
	{
		// The clear runs even for a name with no builder, so a failed Open leaves no objects at
		// all.
		Host.Clear();
		// Frame stops play at the first frame where a quit is set, so each scene opened here
		// starts with none pending.
		Host.quitRequested = false;
		Action build;
		if (!builders.TryGetValue(name, out build)) {
			Outside = name;
			return false;
		}
		Scene = name;
		Outside = null;
		build();
		return true;
	}

	// Frames for that much game time; false once the game quits or leaves this project.
	public static bool Run(float seconds = 2f)
	{
		// t climbs by Host.frameTime until it reaches seconds: were a frame 0.05 s, two seconds
		// would be 40 frames (float rounding can add one), and zero or negative seconds run none
		// and return true.
		for (float t = 0; t < seconds; t += Host.frameTime)
			if (!Frame(null, null)) return false;
		return true;
	}

	// A frame with the key down, one with it released, then two seconds.
	public static bool Key(KeyCode key)
	{
		// The && chain stops at the first frame that quits or leaves the project, so the release
		// frame and the two seconds are skipped then.
		return Frame(new[] { key }, null) && Frame(null, new[] { key }) && Run();
	}

	/// <summary>
	/// A quit takes precedence over a level asked for in the same frame; otherwise the new level is
	/// opened right away, and Open's result becomes this frame's result.
	/// </summary>
	static bool Frame(KeyCode[] down, KeyCode[] up)
	{
		Host.Frame(down, up);
		if (Host.quitRequested) return false;
		return Host.levelRequested == null || Open(Host.levelRequested);
	}

	public static T Get<T>(string path)
	{
		// The path must name an object of the scene: Find gives null otherwise, and calling
		// GetComponent on that null throws.
		return Find(path).GetComponent<T>();
	}

	// An object of the scene by its path, such as "Canvas/coin".
	public static GameObject Find(string path)
	{
		// A linear search that rebuilds each object's path; inactive objects match too, and when
		// two share a path the first in Host.AllObjects order is returned.
		foreach (GameObject go in Host.AllObjects())
			if (Path(go) == path) return go;
		return null;
	}

	public static string Path(GameObject go)
	{
		Transform p = go.transform.parent;
		// Recurses from the object up to its root, then joins the names downward: the coin text
		// under headIcon under Canvas gives "Canvas/headIcon/coin", while a root's path is just
		// its name.
		return p == null ? go.name : Path(p.gameObject) + "/" + go.name;
	}

	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		// A null parent makes a root object; with active false the object, and through
		// activeInHierarchy all its children, stays hidden and out of Program's print.
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	static Text Txt(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Text>();
	}

	static Image Img(string name, Transform parent)
	{
		Image image = Obj(name, parent).AddComponent<Image>();
		// The object's name doubles as the sprite's resource name; if no such resource exists,
		// Resources.Load gives null and the image has no sprite.
		image.sprite = Resources.Load<Sprite>(name);
		return image;
	}

	static Sprite[] Sprites(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		// Numbered from 0: Sprites("rect", 6) loads rect0 through rect5.
		for (int i = 0; i < count; i++) sprites[i] = Resources.Load<Sprite>(name + i);
		return sprites;
	}

	static GameObject[] Objs(Transform parent, params string[] names)
	{
		// One active child per name, and the returned array keeps the argument order, which is the
		// order the scripts index them by.
		return Array.ConvertAll(names, n => Obj(n, parent));
	}

	static Text[] Txts(Transform parent, params string[] names)
	{
		return Array.ConvertAll(names, n => Txt(n, parent));
	}

	static void Home()
	{
		GameObject canvas = Obj("Canvas", null);
		Transform t = canvas.transform;
		MainScene main = canvas.AddComponent<MainScene>();
		canvas.AddComponent<DB_Weapon>();
		main.missionsPN = Obj("chapters", t).transform;
		Transform points = Obj("points", t).transform;
		main.missionsPacks = new GameObject[9];
		main.missionPointPacks = new GameObject[9];
		// Nine chapters, arena at index 0 and chapter1 to chapter8 after it, each paired by index
		// with a map point pointN that holds a tab_dl child.
		for (int i = 0; i < 9; i++) {
			GameObject chapter = Obj(i == 0 ? "arena" : "chapter" + i, main.missionsPN);
			chapter.AddComponent<Animator>();
			Txt("Text", chapter.transform);
			Objs(chapter.transform, "lock", "no_di_x");
			main.missionsPacks[i] = chapter;
			main.missionPointPacks[i] = Obj("point" + i, points);
			Obj("tab_dl", main.missionPointPacks[i].transform);
		}
		main.menuPacks = Objs(Obj("menu", t).transform, "技能", "武器", "训练", "商城", "menu4");
		foreach (GameObject button in main.menuPacks) Objs(button.transform, "AE", "icon");
		Transform gifts = Obj("gifts", t).transform;
		main.giftPacks = Objs(gifts, "gift0", "gift1", "gift2", "gift3");
		foreach (GameObject gift in main.giftPacks) Img("b_01n", gift.transform);
		main.bagAnimatorTransform = Obj("bag", gifts).transform;
		main.dGifts = new GameObject[4];
		// Four gift popups, built inactive by GiftPopup, one for each gift button at the same
		// index.
		for (int i = 0; i < 4; i++) main.dGifts[i] = GiftPopup(i, t);
		main.giftIconSprites = Sprites("gift_icon", 24);
		main.discountSprites = Sprites("discount", 6);
		main.coinText = Txt("coin", t);
		main.levelText = Txt("level", t);
		main.expImage = Img("exp", t);
		main.pos_middle = Obj("pos_middle", t).transform;
		main.pos_left = Obj("pos_left", t).transform;
		main.pos_right = Obj("pos_right", t).transform;
		main.pos_leftLL = Obj("pos_leftLL", t).transform;
		main.pos_rightRR = Obj("pos_rightRR", t).transform;
		GameObject head = Obj("headIcon", t);
		head.tag = "headIcon";
		hedax info = head.AddComponent<hedax>();
		// These head texts are separate from the canvas's own coin and level that MainScene holds;
		// hedax fills them from Game in its Start.
		info.coinText = Txt("coin", head.transform);
		info.jadeText = Txt("jade", head.transform);
		info.levelText = Txt("level", head.transform);
	}

	static GameObject GiftPopup(int index, Transform parent)
	{
		// Built inactive; index 3 is the jade gift, which gets the fixed content below.
		GameObject popup = Obj("giftPopup" + index, parent, false);
		Transform t = popup.transform;
		GiftView view = popup.AddComponent<GiftView>();
		view.plusIconObjs = Objs(t, "plus0", "plus1", "plus2");
		// One array serves both fields, so the icons and the contents are the same three items.
		view.giftItemsIconObjs = view.itemContextObjs = Objs(t, "item0", "item1", "item2");
		foreach (GameObject item in view.itemContextObjs) {
			Img("ui_context", item.transform);
			Txt("Text", item.transform);
		}
		view.buttonImages = Objs(t, "buy", "wait");
		// Only buy shows at first; wait starts hidden.
		view.buttonImages[1].SetActive(false);
		view.priceText = Txt("PriceText", Obj("dh_tc", t).transform);
		view.subInfoText = Txt("subInfo", t);
		view.discountImage = Img("discount", t);
		if (index == 3) {
			// The jade gift's content is the scene's own: one gem for the GIFT product's jade.
			view.itemContextObjs[0].transform.FindChild("Text").GetComponent<Text>().text = "强化石x1";
			// The price is read from ProductConfig while the scene is built, so it shows whatever
			// GIFT costs at that moment.
			view.priceText.text = "价格：" + ProductConfig.getProductItem(Product.GIFT).price + "勾玉";
			// Leaves only item0 showing: all three plus icons and items 1 and 2 are hidden.
			foreach (GameObject o in new[] { view.plusIconObjs[0], view.plusIconObjs[1], view.plusIconObjs[2], view.giftItemsIconObjs[1], view.giftItemsIconObjs[2] })
				o.SetActive(false);
		}
		return popup;
	}

	static void Dialog()
	{
		GameObject canvas = Obj("Canvas", null);
		Transform t = canvas.transform;
		DialogManager dialog = canvas.AddComponent<DialogManager>();
		dialog.charas = new GameObject[2];
		// Two character slots with an Image but no sprite; their pictures come from charaPics,
		// chara0 to chara14.
		for (int i = 0; i < 2; i++) {
			dialog.charas[i] = Obj("chara" + i, t);
			dialog.charas[i].AddComponent<Image>();
		}
		dialog.charaPics = Sprites("chara", 15);
		dialog.itemPics = Sprites("item", 5);
		dialog.nameTitles = Txts(t, "name");
		dialog.dialogContext = Txt("context", t);
		dialog.textContinue = Obj("continue", t);
		dialog.namePoses = new Transform[] { Obj("namePos0", t).transform, Obj("namePos1", t).transform };
		// The item tip starts hidden, its picBody image with it.
		dialog.subItemTip = Obj("itemTip", t, false);
		Img("picBody", dialog.subItemTip.transform);
		// The prefab sits under an inactive holder, out of the scene's play.
		dialog.NamePrefab = Img("namePlate", Obj("prefabs", t, false).transform).gameObject;
		dialog.NamePrefab.AddComponent<Animator>();
		dialog.NamePrefab.AddComponent<ShowName>().nameSprites = Sprites("name", 4);
		// The holder is inactive, so both choices stay hidden until it is shown, though each
		// choice is active itself.
		dialog.selectObjs = Objs(Obj("choices", t, false).transform, "choice0", "choice1");
		foreach (GameObject choice in dialog.selectObjs) {
			choice.AddComponent<Text>();
			choice.AddComponent<Animator>();
		}
		dialog.showActionObjs = Objs(t, "action0", "action1");
	}

	static void Train()
	{
		GameObject canvas = Obj("Canvas", null);
		Transform t = canvas.transform;
		TrainScene train = canvas.AddComponent<TrainScene>();
		canvas.AddComponent<DB_EquipItem>();
		canvas.AddComponent<TextureTableManager>().spriteRectIcons = Sprites("rect", 6);
		train.listBody = Obj("list", t).transform;
		train.trainList = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			GameObject row = train.trainList[i] = Obj("row" + i, train.listBody);
			Img("ks_001", row.transform);
			Txts(row.transform, "name", "name (1)");
			// Only row 0 starts with its xz marker active and at full scale; the other five start
			// at 0.84, which Program's Describe prints as "(scale 0.84)".
			Obj("xz", row.transform, i == 0);
			row.transform.localScale = Vector3.one * (i == 0 ? 1f : 0.84f);
		}
		train.coinText = Txt("coin", t);
		train.costText = Txt("cost", t);
		train.trainInfos = Txts(t, "trainName", "trainDesc");
		// Three texts each for the level and the stat value, in the order of their names.
		train.levelText = Txts(t, "curLevel", "nextLevel", "level");
		train.skillLevelValueText = Txts(t, "curValue", "nextValue", "value");
		train.arrowObjs = Objs(t, "arrow0", "arrow1");
		train.skillEffectValueDesc = Txt("effect", t);
		train.buttonActive = Obj("train", t).transform;
	}

	static void WeaponShop()
	{
		GameObject canvas = Obj("Canvas", null);
		Transform t = canvas.transform;
		WeaponScene shop = canvas.AddComponent<WeaponScene>();
		shop.shopItems = Objs(t, "item0", "item1", "item2", "item3");
		foreach (GameObject item in shop.shopItems) {
			Obj("xuanzhong", item.transform);
			// Each item holds xuanzhong and a ui_weapon object with an AE child.
			Obj("AE", Obj("ui_weapon", item.transform).transform);
		}
		// The tip starts hidden.
		shop.tipObj = Obj("tip", t, false);
		Obj("npc_shop", t);
		shop.coinText = Txt("coin", t);
	}

	static void Forge()
	{
		GameObject canvas = Obj("Canvas", null);
		Transform t = canvas.transform;
		WeaponEquipScene forge = canvas.AddComponent<WeaponEquipScene>();
		canvas.AddComponent<WeaponStat>();
		canvas.AddComponent<Language_Costume>();
		TextureTableManager textures = canvas.AddComponent<TextureTableManager>();
		textures.spriteRectIcons = Sprites("rect", 11);
		textures.spriteSubIcons = Sprites("kind", 2);
		forge.listBody = Obj("list", t).transform;
		// Ten rows, each with an xz marker, two images and two name texts.
		forge.trainList = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			GameObject row = forge.trainList[i] = Obj("row" + i, forge.listBody);
			Obj("xz", row.transform);
			Img("ks_di", row.transform);
			Img("ks_001", row.transform);
			Txts(row.transform, "name", "name (1)");
		}
		forge.weaponKindIcon = Img("kind", t).gameObject;
		forge.weaponDESCs = Txts(t, "weapon", "attack", "speed", "range", "special");
		forge.buttons = Objs(t, "buy", "equip", "forge");
		forge.forgeDialogs = Objs(t, "forge0", "forge1", "forge2", "forge3");
		// Only forge3 gets texts, Text (6) and Text (9).
		Txts(forge.forgeDialogs[3].transform, "Text (6)", "Text (9)");
		// All four forge dialogs are hidden after their children are added; the children stay
		// active but aren't shown while their parent is off.
		foreach (GameObject d in forge.forgeDialogs) d.SetActive(false);
		forge.blackObj = Obj("shade", t, false);
		forge.coinText = Txt("coin", t);
		forge.costText = Txt("cost", t);
	}
}
