/*
 * Runs the main menu scene: a horizontal strip of chapter entries, a row of menu buttons and a row
 * of gift packs, moved through by key input in Update and activated through ClickOk. Start reads
 * saved progress to unlock chapters, works out each gift's tier with CheckGiftLevelState, fills
 * the gift popups and the gift row, and may open one popup at once. Three pieces of state are
 * shared: menuIndexs holds one cursor per row, selectedState says which row is active, and
 * isPopGift marks an open popup, which blocks navigation. Gift tiers persist in PlayerPrefs as
 * underscore-joined strings, and every purchase ends in SetGiftListBuy, which advances a tier and
 * rebuilds the row and the selection.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// missionPointPacks is read at every index of missionsPacks, so it must be at least as long;
/// dGifts holds one more popup, at index 3, than the three gift states.
/// </summary>
public class MainScene : BaseScene {
	public GameObject[] missionsPacks;
	public GameObject[] menuPacks;
	public GameObject[] giftPacks;
	public GameObject[] missionPointPacks;
	public GameObject[] dGifts;
	public Text coinText;
	public Text levelText;
	public Image expImage;
	public Transform pos_middle;
	public Transform pos_left;
	public Transform pos_right;
	public Transform pos_leftLL;
	public Transform pos_rightRR;
	public Transform missionsPN;
	public GameObject[] BKPacks;

	/// <summary>
	/// Cursor per row: [0] is the chapter strip, where 0 is the arena slot; [1] is the menu
	/// buttons; [2] is the gift packs. lastMenuIndexs keeps the previous cursors so
	/// UpdateSelectedIndex can tell whether the strip moved and which way the gift cursor went.
	/// </summary>
	int[] menuIndexs = new int[3];
	/// <summary>
	/// Selects the active row: 0 is the chapter strip, 1 the menu buttons, 2 the gifts. Up moves
	/// 2→0→1 and Down moves 1→0→2.
	/// </summary>
	int selectedState = 0;
	int[] lastMenuIndexs = new int[3];
	/// <summary>
	/// Number of chapters the player can enter, with eight stages per chapter.
	/// </summary>
	int questLevel = 0;
	public int defPosX = 0;
	int[] missionsIndexMap = new int[8];
	/// <summary>
	/// Has nine slots, so initMissionsInfo needs missionsPacks to have at most nine entries.
	/// </summary>
	int[] posXPacks = new int[9];
	public int padding = 350;
	int offsetX = 0;
	bool isPopGift = false;
	/// <summary>
	/// Per gift: 0 means hidden (tier -1), 1 means shown with a red tint (tier -2), 2 means
	/// available. SetupGiftList derives these values.
	/// </summary>
	int[] giftsState = new int[] {2, 2, 2};
	public Sprite[] giftIconSprites;
	public Sprite[] discountSprites;
	bool dailyGiftSaveflag = false;
	DB_Weapon db_weapon;
	int giftType;

	/// <summary>
	/// The order matters here. initMissionsInfo sets menuIndexs[0] before the goMission override
	/// replaces it, and the gift tiers are computed before the popup choice reads them.
	/// </summary>
	void Start()
	{
		PollingManager.Instance.CreatePolling();
		// Forces normal time flow for this scene's timers and tweens, whatever the previous scene
		// left.
		if (Time.timeScale != 1.0f) {
			Time.timeScale = 1.0f;
		}
		DialogGlobal.setCanvas(this.transform);
		db_weapon = transform.GetComponent<DB_Weapon>();
		for (int i = 0; i < missionsIndexMap.Length; i++) {
			missionsIndexMap[i] = i;
		}
		initMissionsInfo();
		ResetCharaInfo();
		// Returning from a chapter puts the strip cursor back on it. A stored 0 counts as no
		// selection, so the first chapter, which GoToMissions stores as 0, is not restored this
		// way.
		if(Game.goMission != 0)
		{
			menuIndexs[0] = Game.goMission + 1;
		}
		int[] tmpList = new int[3] {2 , 2 , 2};
		// Runs before the tier loop so that a new-day reset of the daily gift is already saved
		// when CheckGiftLevelState(2) reads it.
		getTodayGiftState();
		for(int i = 0 ; i < 3 ; i ++)
		{
			int lvOfGift = CheckGiftLevelState(i);
			Debug.Log("i: " + i + "**" + lvOfGift);
			SetupGiftUIInfo(i, lvOfGift);
			tmpList[i] = lvOfGift;
		}
		SetupGiftList(tmpList);
		UpdateSelectedIndex();
		// A value of 0 auto-opens one popup, in priority order gift 1, gift 0, then gift 2 unless
		// it is exhausted or claimed today (-2), otherwise popup 3. Setting -1 makes this happen
		// once. For example, tiers {-1, -1, 0} open popup 2.
		if(Game.lostChangeGiftId == 0)
		{
			if(tmpList[1] != -1)
			{
				dGifts[1].SetActive(true);
				menuIndexs[2] = 1;
			}
			else if(tmpList[0] != -1)
			{
				dGifts[0].SetActive(true);
				menuIndexs[2] = 0;
			}
			else if(tmpList [2] != -1 && tmpList[2] != -2)
			{
				dGifts[2].SetActive(true);
				menuIndexs[2] = 2;
			}
			else
			{
				dGifts[3].SetActive(true);
				menuIndexs[2] = 3;
			}
			selectedState = 2;
			isPopGift = true;
			Game.lostChangeGiftId = -1;
		}
		else if(Game.lostChangeGiftId == 10)
		{
			// A value of 10 always opens the jade popup, index 3.
			Game.lostChangeGiftId = -1;
			dGifts[3].SetActive(true);
			menuIndexs[2] = 3;
			selectedState = 2;
			isPopGift = true;
		}
		Debug.Log("Game.firstFailed: " + Game.firstFailed);
		// One-time trigger: marks the flag 2 and opens gift 1 only when its tier is not -1,
		// replacing any gift cursor chosen above.
		if(Game.firstFailed == 1)
		{
			Game.firstFailed = 2;
			if(tmpList[1] != -1)
			{
				dGifts[1].SetActive(true);
				menuIndexs[2] = 1;
				selectedState = 2;
				isPopGift = true;
			}
		}
		// Applies the popup state (selectedState 2) so the bag highlight lands on the chosen gift.
		UpdateSelectedIndex();
	}

	/// <summary>
	/// Time left until 23:59:59 today, split into hours, minutes and seconds; Duration keeps it
	/// non-negative. At 22:30:00 this gives 1, 29 and 59.
	/// </summary>
	private string CheckCountDownTime()
	{
		int theYear = System.DateTime.Now.Year;
		int theMonth = System.DateTime.Now.Month;
		int theDay = System.DateTime.Now.Day;
		DateTime d1 = new DateTime(theYear, theMonth, theDay, 23, 59, 59);
		TimeSpan ts = new TimeSpan(System.DateTime.Now.Ticks);
		TimeSpan t2 = new TimeSpan(d1.Ticks);
		TimeSpan t3 = t2.Subtract(ts).Duration();
		return t3.Hours + "小时" + t3.Minutes + "分钟" + t3.Seconds + "秒";
	}

	/// <summary>
	/// Jade granted per gate in place of a costume the player already owns, indexed by gate 0–9;
	/// for example gate 2 gives 50.
	/// </summary>
	int[] cost_armor = new int[] { 32, 40, 50, 70, 100, 250, 388, 560, 880, 1299 };
	/// <summary>
	/// GetGem overwrites this from PlayerPrefsX key n39; the stored array needs at least five
	/// entries because slot 4 is written.
	/// </summary>
	int[] gem_inven = new int[5];

	/// <summary>
	/// Worked example: an n48 value of 17 gives questLevel 3 and n = 1, so the current chapter
	/// shows "1/8". A value of 16 gives questLevel 2 and n = 0, shown as "8/8" because a zero
	/// remainder means that chapter is complete.
	/// </summary>
	private void initMissionsInfo()
	{
		int level = Crypto.Load_int_key("n48");
		level = Mathf.Clamp(level, 1, Game.MAXSTAGE);
		if (Game.isEasyModeForTest) {
			level = Game.MAXSTAGE;
		}
		questLevel = (level - 1) / 8 + 1;
		questLevel = Mathf.Max(1, questLevel);
		int n = level % 8;
		menuIndexs[0] = questLevel;
		// Starts at 1 because slot 0 is the arena entry, which has no progress text.
		for(int i = 1 ; i < missionsPacks.Length ; i ++)
		{
			if(missionsPacks[i] != null)
			{
				missionsPacks[i].transform.FindChild("Text").gameObject.GetComponent<Text>().text = "0/8";
				missionsPacks[i].transform.FindChild("Text").gameObject.SetActive(false);
			}
		}
		// The arena slot unlocks visually from character level 10.
		if(Game.CharaLevel >= 10)
		{
			missionsPacks[0].transform.FindChild("lock").gameObject.SetActive(false);
		}
		// Unlocks chapters 1 to questLevel: earlier chapters read full, and the current one shows
		// the remainder.
		for(int i = 1 ; i < questLevel + 1 ; i ++)
		{
			if(missionsPacks[i] != null)
			{
				missionsPacks[i].transform.FindChild("lock").gameObject.SetActive(false);
				missionsPacks[i].transform.FindChild("Text").gameObject.SetActive(true);
				if(i == questLevel)
				{
					if(n == 0)
					{
						missionsPacks[i].transform.FindChild("Text").gameObject.GetComponent<Text>().text = "8/8";
					}
					else
					{
						missionsPacks[i].transform.FindChild("Text").gameObject.GetComponent<Text>().text = n + "/8";
					}
				}
				else
				{
					missionsPacks[i].transform.FindChild("Text").gameObject.GetComponent<Text>().text = "8/8";
				}
			}
		}
		for(int i = 0 ; i < missionsPacks.Length ; i ++)
		{
			posXPacks[i] = defPosX + i * padding;
		}
		float moveX = 275f;
		// Places the strip without a tween, using the same formula UpdateSelectedIndex tweens to.
		// For example, index 3 with defPosX 0 puts it at x = -825.
		missionsPN.localPosition = new Vector3(menuIndexs[0] * -moveX + defPosX , missionsPN.localPosition.y , missionsPN.localPosition.z);
	}

	public void ResetCharaInfo()
	{
		// The fill is exp divided by level times 100, computed in float: level 3 with exp 150
		// gives 0.5.
		int level = Crypto.Load_int_key("n47");
		float exp = Crypto.Load_int_key("n11");
		int coin = Crypto.Load_int_key("n17");
		float levelUpExp = level * 100;
		expImage.fillAmount = exp / levelUpExp;
		coinText.text = string.Empty + coin;
		levelText.text = string.Empty + level;
	}

	public void RefreshData()
	{
		// Refreshes the head icon found by tag, and does nothing when no such object exists.
		GameObject go = GameObject.FindGameObjectWithTag ("headIcon");
		if (go != null) {
			go.GetComponent<hedax> ().UpdateInfo ();
		}
	}

	/// <summary>
	/// UpdateSelectedIndex dereferences this on every call, so it must be set before Start's first
	/// call.
	/// </summary>
	[HideInInspector]
	public Transform bagAnimatorTransform;

	/// <summary>
	/// Records one purchase of gift index: raises its buy level, saves it, redraws that popup, then
	/// recomputes all tiers to rebuild the gift row and cursor.
	/// </summary>
	private void SetGiftListBuy(int index)
	{
		string[] tmpSave = giftSaveInfo;
		giftsState[0] = int.Parse(tmpSave[0]);
		giftsState[1] = int.Parse(tmpSave[1]);
		giftsState[2] = int.Parse(tmpSave[2]);
		string[] tmpSaveLevel = giftSaveInfoBuyLevel;
		int[] tmpLevel = new int [3];
		tmpLevel[0] = int.Parse(tmpSaveLevel[0]);
		tmpLevel[1] = int.Parse(tmpSaveLevel[1]);
		tmpLevel[2] = int.Parse(tmpSaveLevel[2]);
		tmpLevel[index] ++;
		// CheckGiftLevelState(0) still reads the old saved level here. Tier 2 saves 3, which is
		// exhausted (-1), and tier 1 saves 2; with the increment, the buy level goes 0→1→2→3.
		if(index == 0)
		{
			if(CheckGiftLevelState(0) == 2)
			{
				tmpLevel[0] = 3;
			}
			else if(CheckGiftLevelState(0) == 1)
			{
				tmpLevel[0] = 2;
			}
		}
		tmpSaveLevel[index] = tmpLevel[index].ToString();
		giftSaveInfoBuyLevel = tmpSaveLevel;
		int lvOfGift = CheckGiftLevelState(index);
		SetupGiftUIInfo(index, lvOfGift);
		// giftsState is captured before getTodayGiftState runs and written back to giftSaveInfo
		// after it.
		string[] savedStates = new string[3];
		savedStates[0] = giftsState[0].ToString();
		savedStates[1] = giftsState[1].ToString();
		savedStates[2] = giftsState[2].ToString();
		int[] tmpList = new int[3];
		tmpList[0] = CheckGiftLevelState(0);
		tmpList[1] = CheckGiftLevelState(1);
		tmpList[2] = CheckGiftLevelState(2);
		getTodayGiftState();
		giftSaveInfo = savedStates;
		// When the bought gift has just run out, the cursor steps right so it is not left on a
		// pack that is about to be hidden.
		if(tmpList[index] == -1)
		{
			menuIndexs[2] ++;
		}
		SetupGiftList(tmpList);
		UpdateSelectedIndex ();
	}

	private void RemoveGiftSave()
	{
		// Resets every stored gift state to "2".
		string[] tmpSave = new string[]{"2", "2", "2"};
		giftSaveInfo = tmpSave;
	}

	/// <summary>
	/// Stored as "a_b_c", with "2_2_2" as the default. The setter needs a non-empty array:
	/// Substring drops the trailing underscore, and an empty value would call Substring(0, -1),
	/// which throws.
	/// </summary>
	private string[] giftSaveInfo
	{
		set{
			string tmpStr = string.Empty;
			foreach(string _t in value)
				tmpStr += _t + "_";
			tmpStr = tmpStr.Substring(0, tmpStr.Length - 1);
			Debug.Log("giftSaveInfo: " + tmpStr);
			PlayerPrefs.SetString("gift_saveInfo", tmpStr);
			PlayerPrefs.Save();
		}
		get{
			string tmpString = PlayerPrefs.GetString("gift_saveInfo", "2_2_2");
			string[] info = tmpString.Split('_');
			return info;
		}
	}

	/// <summary>
	/// Buy count per gift, with "0_0_0" as the default. Every reader parses three entries, so the
	/// stored string needs at least three parts.
	/// </summary>
	private string[] giftSaveInfoBuyLevel
	{
		set{
			string tmpStr = string.Empty;
			foreach(string _t in value)
				tmpStr += _t + "_";
			tmpStr = tmpStr.Substring(0, tmpStr.Length - 1);
			Debug.Log("giftSaveInfoBuyLevel: " + tmpStr);
			PlayerPrefs.SetString("giftSaveInfoBuyLevel", tmpStr);
			PlayerPrefs.Save();
		}
		get{
			string tmpString = PlayerPrefs.GetString("giftSaveInfoBuyLevel", "0_0_0");
			string[] info = tmpString.Split('_');
			return info;
		}
	}

	/// <summary>
	/// True when both the weapon and the costume for the player's level gate are unlocked. The gate
	/// is the index of the highest threshold at or below the level: for level 12 the loop reaches
	/// gate 3, then decrements to 2.
	/// </summary>
	public bool HaveLevelRequestEquip()
	{
		int level = Game.CharaLevel;
		int[] require = new int[] { 0 , 5 , 10 , 15 , 20 , 25 , 30 , 35 , 40, 45 };
		int gate = 0;
		// The gate < 9 guard stops at 9, so require is never read past its last index.
		while(level >= require[gate] && gate < 9)
		{
			gate ++;
		}
		Debug.Log("gate: " + gate);
		if(gate <= 9)
		{
			gate --;
		}
		// The loop stops before counting the last threshold, so levels of 45 and above are forced
		// to gate 9.
		if(level >= 45)
		{
			gate = 9;
		}
		bool weaponUnlocked = Game.GetWeaponUnlockState(gate);
		bool costumeUnlocked = Game.GetCostumeUnlockState(gate);
		if(weaponUnlocked && costumeUnlocked)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares today's long date string with LastDayTimeBuy. On a new day it resets the daily
	/// gift's buy level to 0 and stamps today. Callers ignore the return value.
	/// </summary>
	private bool getTodayGiftState()
	{

		string todayTime = System.DateTime.Now.ToLongDateString ();
		Debug.Log ("today is :" + todayTime);

		string lastDay = PlayerPrefs.GetString("LastDayTimeBuy", string.Empty);
		Debug.Log ("lastDay is :" + lastDay);
		if (todayTime == lastDay) {
			Debug.Log ("today,not other days");
			return true;
			
		}
		Debug.Log ("reset giftSaveInfoBuyLevel[2]");
		string[] tmpResetBuyLevel = giftSaveInfoBuyLevel;
		tmpResetBuyLevel[2] = "0";
		giftSaveInfoBuyLevel = tmpResetBuyLevel;
		saveTodayGiftGet ();
		return false;
	}

	private void saveTodayGiftGet()
	{
		Debug.Log ("today s gift is over");
		string tmpday = System.DateTime.Now.ToLongDateString ();
		PlayerPrefs.SetString("LastDayTimeBuy", tmpday);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns a tier per gift. Gifts 0 and 2 return 0–2 or -1 and -2 for unavailable. Gift 1
	/// returns gate*10+11, or -1 when that gate is already owned. Any other index returns 0.
	/// </summary>
	public int CheckGiftLevelState(int _index)
	{
		int level = Game.CharaLevel;
		string[] tmpSaveLevel = giftSaveInfoBuyLevel;
		int[] tmpLevelList = new int [3];
		tmpLevelList[0] = int.Parse(tmpSaveLevel[0]);
		tmpLevelList[1] = int.Parse(tmpSaveLevel[1]);
		tmpLevelList[2] = int.Parse(tmpSaveLevel[2]);
		int curLevel = Crypto.Load_int_key("n48");
		if(_index == 0)
		{
			// The tiers need progress on n48: tier 1 needs more than 6 and tier 2 more than 12.
			// For example, buy level 1 with n48 at 5 returns -1 until progress catches up.
			if(tmpLevelList[0] > 2)
				return -1;
			if(tmpLevelList[0] == 2 && curLevel > 12)
				return 2;
			else if(tmpLevelList[0] == 1 && curLevel > 6)
				return 1;
			else if(tmpLevelList[0] == 0)
				return 0;
			return -1;
		}
		else if(_index == 1)
		{
			// Walks i down from 10 and returns i*10+11 for the largest i in 0–9 where level is at
			// least 5i. Level 12 first matches at i = 2 and returns 31, which SetupGiftUIInfo
			// turns back into gate 2.
			int i = 10;
			while(i > 0)
			{
				if(HaveLevelRequestEquip())
				{
					return -1;
				}
				if(level >= (i * 5) && i != 10)
				{
					return i * 10 + 11;
				}
				i --;
				if(HaveLevelRequestEquip() == false)
				{
					if(level >= (i * 5))
					{
						return i * 10 + 11;
					}
				}
			}
		}
		else if(_index == 2)
		{
			// Any buy level past 2 means today's daily tiers are used up, so it returns -2 and
			// sets dailyGiftSaveflag.
			if(tmpLevelList[2] == 2)
			{
				return 2;
			}
			else if(tmpLevelList[2] == 1)
			{
				return 1;
			}
			else if(tmpLevelList[2] == 0)
			{
				return 0;
			}
			else
			{
				dailyGiftSaveflag = true;
				return -2;
			}
		}
		return 0;
	}

	/// <summary>
	/// Only hides packs or tints them red; no code here re-shows a hidden pack or restores its
	/// colour.
	/// </summary>
	public void SetupGiftList(int[] _giftList)
	{
		if(_giftList.Length != 3)
		{
			Debug.Log("_giftList.Length != 3");
			return;
		}
		for(int i = 0 ; i < 3 ; i ++)
		{
			if(_giftList[i] == -1)
			{
				giftsState[i] = 0;
			}
			else if(_giftList[i] == -2)
			{
				giftsState[i] = 1;
			}
			else
			{
				giftsState[i] = 2;
			}
		}
		for(int i = 0 ; i < giftsState.Length ; i ++)
		{
			if(giftsState[i] == 1)
			{
				giftPacks[i].transform.FindChild("b_01n").GetComponent<Image>().color = new Color(1, 0, 0);
			}
			else if(giftsState[i] == 0)
			{
				giftPacks[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fills the popup for gift index with the contents of the given tier. A tier without a branch
	/// leaves the popup unchanged.
	/// </summary>
	private void SetupGiftUIInfo(int _index, int _level)
	{
		itemsType[] tmpArr = new itemsType[3];
		int[] tmpArrDiscount = new int[3];
		if(_index == 0)
		{
			if(_level == 0)
			{
				tmpArr[0] = itemsType.JADE;
				tmpArr[1] = itemsType.COIN;
				tmpArr[2] = itemsType.GEM;
				tmpArrDiscount[0] = 50;
				tmpArrDiscount[1] = 1000;
				tmpArrDiscount[2] = 2;
				dGifts[0].GetComponent<GiftView>().SetGifts(3, tmpArr, tmpArrDiscount, 15, 30);
				dGifts[_index].GetComponent<GiftView>().SetDiscountImage(1);
			}
			else if (_level == 1)
			{
				tmpArr[0] = itemsType.COIN;
				tmpArr[1] = itemsType.SKILL_0;
				tmpArr[2] = itemsType.JADE;
				tmpArrDiscount[0] = 1000;
				tmpArrDiscount[1] = 1;
				tmpArrDiscount[2] = 100;
				dGifts[0].GetComponent<GiftView>().SetGifts(3, tmpArr, tmpArrDiscount, 20, 50);
				dGifts[_index].GetComponent<GiftView>().SetDiscountImage(0);
			}
			else if (_level == 2)
			{
				tmpArr[0] = itemsType.JADE;
				tmpArr[1] = itemsType.COIN;
				tmpArr[2] = itemsType.GEM;
				tmpArrDiscount[0] = 200;
				tmpArrDiscount[1] = 5000;
				tmpArrDiscount[2] = 5;
				dGifts[0].GetComponent<GiftView>().SetGifts(3, tmpArr, tmpArrDiscount, 50, 120);
				dGifts[_index].GetComponent<GiftView>().SetDiscountImage(0);
			}
		}
		else if(_index == 1)
		{
			tmpArrDiscount [0] = 1;
			tmpArrDiscount [1] = 1;
			// A tier of 31 gives gate 2, which selects WEAPON_2, COSTUME_2 and product GIFT_LV_2
			// by enum name. A tier of -1 gives -1/10 - 1 = -1 and is skipped.
			int gate = _level / 10 - 1;
			Debug.Log("gate: " + gate);
			if(gate >= 0 && gate < 10)
			{
				tmpArr [0] = (itemsType)Enum.Parse (typeof(itemsType), "WEAPON_" + gate);
				tmpArr [1] = (itemsType)Enum.Parse (typeof(itemsType), "COSTUME_" + gate);
				Product _p = (Product)Enum.Parse(typeof(Product),"GIFT_LV_" + gate);
				ProductItem item = ProductConfig.getProductItem(_p);
				dGifts[_index].GetComponent<GiftView>().SetGifts(2, tmpArr, tmpArrDiscount, item.price, -1);
			}
		}
		else if(_index == 2)
		{
			if(_level == 0)
			{
				tmpArrDiscount[0] = 18;
				tmpArr[0] = itemsType.JADE;
				dGifts[_index].GetComponent<GiftView>().SetGifts(1, tmpArr, tmpArrDiscount, 9, 10);
				dGifts[_index].GetComponent<GiftView>().SetDiscountImage(4);
			}
			else if(_level == 1)
			{
				tmpArrDiscount[0] = 40;
				tmpArr[0] = itemsType.JADE;
				dGifts[_index].GetComponent<GiftView>().SetGifts(1, tmpArr, tmpArrDiscount, 16, 20);
				dGifts[_index].GetComponent<GiftView>().SetDiscountImage(3);
			}
			else if(_level == 2)
			{
				tmpArrDiscount[0] = 70;
				tmpArr[0] = itemsType.JADE;
				dGifts[_index].GetComponent<GiftView>().SetGifts(1, tmpArr, tmpArrDiscount, 21, 30);
				dGifts[_index].GetComponent<GiftView>().SetDiscountImage(2);
			}
			else if(_level == -2)
			{
				// The claimed-today state (-2) shows no items.
				dGifts[_index].GetComponent<GiftView>().HideAllGiftIcons();
			}
		}
	}

	/// <summary>
	/// Rebuilds the scale, sibling order and highlight of all three rows from menuIndexs and
	/// selectedState. Every key press and purchase calls it.
	/// </summary>
	public void UpdateSelectedIndex(bool _isQuest = true)
	{
		for(int i = 0 ; i < missionsPacks.Length ; i ++)
		{
			if(missionsPacks[i] != null)
			{
				missionsPacks[i].transform.FindChild("no_di_x").gameObject.SetActive(false);
				if(i != menuIndexs[0])
					missionsPacks[i].GetComponent<Animator>().SetTrigger("deactive");
			}
			if(missionPointPacks[i] != null)
			{
				missionPointPacks[i].transform.FindChild("tab_dl").gameObject.SetActive(false);
			}
		}
		if(missionPointPacks[menuIndexs[0]] != null)
			missionPointPacks[menuIndexs[0]].transform.FindChild("tab_dl").gameObject.SetActive(true);
		
		int _index = menuIndexs[0];
		float farScale = 0.6f;
		float nearScale = 0.8f;
		offsetX = (_index - 2) * -padding;
		offsetX = Mathf.Min(offsetX, 0);
		offsetX = Mathf.Max(offsetX, -padding * 3);
		// The selected chapter gets scale 1, its two neighbours 0.8 and all others 0.6.
		for(int i = 0 ; i < missionsPacks.Length ; i ++)
		{
			if(missionsPacks[i] != null)
			{
				missionsPacks[i].transform.localScale = Vector3.one * farScale;
			}
		}
		missionsPacks[_index].transform.localScale = Vector3.one;
		// The neighbours wrap, so the left neighbour of slot 0 is the last slot, for scaling only.
		int leftIndex = menuIndexs[0] - 1;
		if(leftIndex < 0)
			leftIndex = missionsPacks.Length - 1;
		int rightIndex = menuIndexs[0] + 1;
		if(rightIndex > missionsPacks.Length - 1)
			rightIndex = 0;
		missionsPacks[leftIndex].transform.localScale = Vector3.one * nearScale;
		missionsPacks[rightIndex].transform.localScale = Vector3.one * nearScale;

		//button icons
		float buttonScale = 0.75f;
		float zoom = 1.15f;
		for(int i = 0 ; i < menuPacks.Length ; i ++)
		{
			// When the cursor is above 0, the selected button is also moved to the first sibling
			// position; the null check applies only in this branch.
			if(menuIndexs[1] > 0)
			{
				if(menuPacks[i] != null)
				{
					menuPacks[i].transform.localScale = new Vector3(buttonScale,buttonScale,buttonScale);
					menuPacks[menuIndexs[1]].transform.SetSiblingIndex(0);
				}
			}
			else
			{
				menuPacks[i].transform.localScale = new Vector3(buttonScale,buttonScale,buttonScale);
			}

			menuPacks[i].transform.FindChild("AE").gameObject.SetActive(false);
			menuPacks[i].transform.FindChild("icon").gameObject.SetActive(true);
		}

		if(menuIndexs[1] == lastMenuIndexs[1])
		{
			menuPacks[menuIndexs[1]].transform.localScale = new Vector3(zoom,zoom,zoom);
		}
		else
		{
			// Both branches zoom the selected button; this one also records the new cursor.
			lastMenuIndexs[1] = menuIndexs[1];
			menuPacks[menuIndexs[1]].transform.localScale = new Vector3(zoom,zoom,zoom);
		}
		// Sibling index 5 draws the selected button above the others, because later UI siblings
		// render on top.
		menuPacks[menuIndexs[1]].transform.SetSiblingIndex(5);
		// Hides the bag and returns every gift pack from it to the bag's parent at scale 0.84, so
		// only the current selection ends up inside the bag below.
		bagAnimatorTransform.gameObject.SetActive(false);
		for (int i = 0; i < giftPacks.Length; i++)
		{
			giftPacks[i].transform.localScale = Vector3.one * 0.84f;
			if(giftPacks[i].transform.parent == bagAnimatorTransform)
			{
				giftPacks[i].transform.SetParent(bagAnimatorTransform.parent);
			}
		}
		menuPacks[menuIndexs[2]].transform.SetSiblingIndex(5);
		if(selectedState == 0)
		{
			menuPacks[menuIndexs[1]].transform.localScale = new Vector3(buttonScale,buttonScale,buttonScale);
			missionsPacks[menuIndexs[0]].transform.FindChild("no_di_x").gameObject.SetActive(true);
			menuPacks[menuIndexs[1]].transform.FindChild("AE").gameObject.SetActive(false);
			// Tweens only when the chapter cursor changed. DOKill stops any running strip tween so
			// that fast presses do not stack moves.
			if(menuIndexs[0] != lastMenuIndexs[0])
			{
				missionsPacks[menuIndexs[0]].GetComponent<Animator>().SetTrigger("active");
				float moveX = 275f;
				float _time = 0.25f;
				missionsPN.DOKill();
				missionsPN.DOLocalMove(new Vector3(menuIndexs[0] * -moveX + defPosX , missionsPN.localPosition.y , missionsPN.localPosition.z), _time);
				lastMenuIndexs[0] = menuIndexs[0];
			}
			else
			{
				missionsPacks[menuIndexs[0]].GetComponent<Animator>().SetTrigger("active");
			}
		}
		else if(selectedState == 1)
		{
			missionsPacks[menuIndexs[0]].GetComponent<Animator>().SetTrigger("deactive");
			missionsPacks[menuIndexs[0]].transform.FindChild("no_di_x").gameObject.SetActive(false);
			menuPacks[menuIndexs[1]].transform.localScale = Vector3.one;
			missionsPacks[menuIndexs[0]].transform.localScale = Vector3.one * 0.8f;
			menuPacks[menuIndexs[1]].transform.FindChild("icon").gameObject.SetActive(false);
			menuPacks[menuIndexs[1]].transform.FindChild("AE").gameObject.SetActive(true);
			missionsPacks[menuIndexs[0]].transform.FindChild("no_di_x").gameObject.SetActive(false);
		}
		else
		{
			missionsPacks[menuIndexs[0]].transform.localScale = Vector3.one * 0.8f;
			missionsPacks[menuIndexs[0]].transform.FindChild("no_di_x").gameObject.SetActive(false);
			missionsPacks[menuIndexs[0]].GetComponent<Animator>().SetTrigger("deactive");
			menuPacks[menuIndexs[1]].transform.localScale = new Vector3(buttonScale,buttonScale,buttonScale);
			// Moving left skips hidden packs (state 0) downward and wraps to the last pack below
			// 0. For example, going left onto gift 1 with states {2, 0, 2} lands on gift 0.
			if(lastMenuIndexs[2] > menuIndexs[2])
			{
				Debug.Log("left giftsState[menuIndexs[2]]: " + giftsState[menuIndexs[2]]);
				while(menuIndexs[2] >= 0)
				{
					if(giftsState[menuIndexs[2]] >= 2 || giftsState[menuIndexs[2]] == 1)
						break;
					menuIndexs[2] --;
				}
				if(menuIndexs[2] < 0)
				{
					menuIndexs[2] = giftPacks.Length - 1;
				}
			}
			else
			{
				if(menuIndexs[2] < (giftPacks.Length - 1))
				{
					// The forward skip stops at index 3 without reading giftsState, which has only
					// three entries.
					while(menuIndexs[2] <= 2)
					{
						if(giftsState[menuIndexs[2]] >= 2 || giftsState[menuIndexs[2]] == 1)
							break;
						menuIndexs[2] ++;
					}
				}
			}
			lastMenuIndexs[2] = menuIndexs[2];

			// Puts the bag 12.2 units below the selected pack, then moves the pack inside the bag
			// at sibling 2.
			bagAnimatorTransform.localPosition = giftPacks[menuIndexs[2]].transform.localPosition - Vector3.up * 12.2f;
			giftPacks[menuIndexs[2]].transform.localScale = Vector3.one;
			giftPacks[menuIndexs[2]].transform.SetParent(bagAnimatorTransform);
			giftPacks[menuIndexs[2]].transform.SetSiblingIndex(2);
			bagAnimatorTransform.gameObject.SetActive(true);
		}

	}

	private void GoToMissions()
	{
		// Slot 0 is the arena. With openPVP set, haveOpenFightArena chooses: -1 shows a tip, 0
		// loads new_dialog, 1 loads PVP.
		if(menuIndexs[0] == 0)
		{
			if(Game.openPVP)
			{
				switch(Game.haveOpenFightArena)
				{
					case -1:DialogGlobal.dialogTips("人物等级10级开放此功能!");break;
					case 0 : Application.LoadLevel("new_dialog");break;
					case 1 : Application.LoadLevel("PVP");break;
					default: break;
				}
			}
			else
			{
				DialogGlobal.dialogTips("此功能暂未开放!");
			}
			return;
		}
		// A chapter opens only when its slot does not exceed questLevel.
		if(questLevel >= menuIndexs[0])
		{
			// goMission is stored zero-based here; Start turns it back into the one-based strip
			// index.
			Game.goMission = menuIndexs[0] - 1;
			Application.LoadLevel ("MissionsScene");
		}
		else
		{
			DialogGlobal.dialogTips("完成前一章节后开启");
		}
	}

	/// <summary>
	/// Adds one gem to slot _gem when that is non-negative. Otherwise, with giftType 0, it picks a
	/// random slot from 0–99: 96–99 gives slot 4 (4%), 76–95 slot 3, 56–75 slot 2, 31–55 slot 1,
	/// and 0–30 slot 0. Any other giftType adds 5 to slot 4. It returns the slot, not the count.
	/// </summary>
	private int GetGem(int _gem = -1)
	{
		gem_inven = PlayerPrefsX.GetIntArray("n39");
		int tmpGem = 0;
		if (_gem < 0) {
			if (giftType == 0) {
				int rand = UnityEngine.Random.Range (0, 100);
				if (rand > 95) {
					tmpGem = 4;
				} else if (rand > 75) {
					tmpGem = 3;
				} else if (rand > 55) {
					tmpGem = 2;
				} else if (rand > 30) {
					tmpGem = 1;
				} else {
					tmpGem = 0;
				}
				gem_inven [tmpGem]++;
			} else {
				gem_inven [4] += 5;
				tmpGem = 4;
			}
		} else {
			gem_inven[_gem] ++;
			tmpGem = _gem;
		}
		PlayerPrefsX.SetIntArray("n39", gem_inven);
		return tmpGem;
	}

	/// <summary>
	/// Lets the countdown text refresh about once a second: the text is written only when the timer
	/// is exactly 1.0, and the timer snaps back to 1.0 after running out.
	/// </summary>
	float countDownTimer = 1.0f;
	void Update()
	{
		if(isPopGift && CheckGiftLevelState(2) == -2)
		{
			if(countDownTimer == 1.0f)
			{
				string timeInfo = CheckCountDownTime();
				timeInfo = "离下次领取还有" + timeInfo;
				dGifts[2].GetComponent<GiftView>().SetSubInfoText(timeInfo);
				countDownTimer -= Time.deltaTime;
			}
			else
			{
				countDownTimer -= Time.deltaTime;
				if(countDownTimer <= 0)
				{
					countDownTimer = 1.0f;
				}
			}
		}
		// When DialogGlobal.handleKey returns true, no other key is handled this frame.
		if (DialogGlobal.handleKey()) {
			return;
		}

		if (Keyboard.isKeyDownLeft) {
			if(isPopGift)
			{
				return;
			}
			if(selectedState == 0)
			{
				menuIndexs[0] -= 1;
				if(menuIndexs[0] < 0)
				{
					// The left edge clamps at 0 and does not wrap.
					menuIndexs[0] = 0;
				}
			}
			else if(selectedState == 1)
			{
				// A cursor of -1 is treated as no selection, and Left lands on 0 instead of
				// wrapping.
				if(menuIndexs[1] == -1)
				{
					menuIndexs[1] = 0;
				}
				else
				{
					menuIndexs[1] -= 1;
					if(menuIndexs[1] < 0)
					{
						menuIndexs[1] = menuPacks.Length - 1;
					}
				}
			}
			else
			{
				if(menuIndexs[2] == -1)
				{
					menuIndexs[2] = 0;
				}
				else
				{
					menuIndexs[2] -= 1;
					if(menuIndexs[2] < 0)
					{
						menuIndexs[2] = giftPacks.Length - 1;
					}
				}
			}
			UpdateSelectedIndex();
		} else if (Keyboard.isKeyDownRight) {
			if(isPopGift)
			{
				return;
			}
			if(selectedState == 0)
			{
				// The chapter strip clamps at its last slot, while the menu and gift rows wrap to
				// 0.
				menuIndexs[0] += 1;
				if(menuIndexs[0] == missionsPacks.Length)
				{
					menuIndexs[0] = missionsPacks.Length - 1;
				}
			}
			else if(selectedState == 1)
			{
				menuIndexs[1] += 1;
				if(menuIndexs[1] == menuPacks.Length)
				{
					menuIndexs[1] = 0;
				}
			}
			else
			{
				menuIndexs[2] += 1;
				if(menuIndexs[2] == giftPacks.Length)
				{
					menuIndexs[2] = 0;
				}
			}
			UpdateSelectedIndex();
		} else if (Keyboard.isKeyDownUp) {
			if(isPopGift)
			{
				return;
			}
			if(selectedState == 0)
			{
				selectedState = 1;
			}
			else if(selectedState == 2)
			{
				selectedState = 0;
			}
			UpdateSelectedIndex();
		} else if (Keyboard.isKeyDownDown) {
			if(isPopGift)
			{
				return;
			}
			if(selectedState == 0)
			{
				selectedState = 2;
			}
			else if(selectedState == 1)
			{
				selectedState = 0;
			}
			UpdateSelectedIndex();
		} else if (Keyboard.isKeyDownEnter) {ClickOk();}
		else if (Keyboard.isKeyDownBack) {
			// Back first closes any open popup; only with no popup does it ask to quit.
			if(isPopGift)
			{
				for(int i = 0 ; i < dGifts.Length ; i ++)
				{
					if(dGifts[i] != null)
					{
						dGifts[i].SetActive(false);
					}
				}
				isPopGift = false;
				return;
			}
			Debug.Log("quit?");
			DialogGlobal.dialogConfirm("是否要退出游戏", delegate {
				// Before quitting, it reports Game.MaxState minus one, or 0 when MaxState is at
				// most 1; for example 5 is reported as 4.
				if (!PayCenter.is_closeDataEye) {
					int lv = Game.MaxState;
					if(lv > 1)
					{
						lv --;
					}
					else
					{
						lv = 0;
					}
					DCCoin.setCoinNum (lv, EventString.CompleteMaxLevel);
				}
				Application.Quit();
			});
			// For one PublishConfig.CHANNEL value, the confirm dialog switches to its default
			// choice.
			if(PublishConfig.CHANNEL == "shiboyun")
			{
				DialogGlobal.confirmSwitchDefault();
			}
			return;
		}
	}

	/// <summary>
	/// With a popup open, it buys or claims the gift whose popup is active; otherwise it activates
	/// the selected entry of the current row.
	/// </summary>
	private void ClickOk()
	{
		if(isPopGift)
			{
			if(dGifts[0].activeSelf)
			{
				int lv = CheckGiftLevelState(0);
				// The tier picks the GIFT_NEW_ product. Inside the callback the tier is read again
				// before SetGiftListBuy advances it, so the rewards match the tier that was paid
				// for.
				PayCenter.pay((Product)Enum.Parse(typeof(Product),"GIFT_NEW_" + lv), (result, ProductID) => {
					if (result == PayResult.OK) {
						dGifts[0].SetActive(false);
						isPopGift = false;
						int level = CheckGiftLevelState(0);
						if(level == 0)
						{
							DialogGlobal.dialogGetItemTips(0, "jade", 50);
							DialogGlobal.dialogGetItemTipSubItems(1, "coin", 1000);
							DialogGlobal.dialogGetItemTipSubItems(2, "jewel", 12);
							DialogGlobal.dialogGetItemTipText("按确定键继续");
							Game.GameJade += 50;
							Game.GameCoin += 1000;
							GetGem ();
							GetGem ();
						}
						else if(level == 1)
						{
							DialogGlobal.dialogGetItemTips(0, "jade", 100);
							DialogGlobal.dialogGetItemTipSubItems(1, "coin", 1000);
							DialogGlobal.dialogGetItemTipText("按确定键继续");
							bool isNew = Game.UnlockSkillByIndex(14);
							if(isNew)
							{
								DialogGlobal.dialogGetItemTipSubItems(2, "JNSLZY", 1);
							}
							else
							{
								DialogGlobal.dialogGetItemTipSubItems(2, "jade", 6);
							}
							Game.GameCoin += 1000;
							Game.GameJade += 100;
						}
						else if(level == 2)
						{
							DialogGlobal.dialogGetItemTips(0, "jade", 200);
							DialogGlobal.dialogGetItemTipSubItems(1, "coin", 5000);
							DialogGlobal.dialogGetItemTipSubItems(2, "jewel", 15);
							DialogGlobal.dialogGetItemTipText("按确定键继续");
							Game.GameCoin += 5000;
							Game.GameJade += 200;
							for(int i = 0 ; i < 5 ; i ++)
							{
								GetGem();
							}
						}
						RefreshData();
						SetGiftListBuy(0);
						DialogGlobal.dialogTips();
					} else {
						DialogGlobal.dialogTips(false);
					}
				});
			}
			else if(dGifts[1].activeSelf)
			{
				int lv = CheckGiftLevelState(1);
				// Turns the tier back into a gate, so 31 buys GIFT_LV_2.
				int gate = lv / 10 - 1;
				PayCenter.pay((Product)Enum.Parse(typeof(Product),"GIFT_LV_" + gate), (result, ProductID) => {
					if (result == PayResult.OK) {
						dGifts[1].SetActive(false);
						isPopGift = false;
						int level = CheckGiftLevelState(1);
						int paidGate = level / 10 - 1;
						string[] tmpArr = new string[2];
						if(paidGate >= 0 && paidGate < 10)
						{
							if (!Game.GetWeaponUnlockState(paidGate)) {
								Game.UnlockWeaponByIndex(paidGate);
								tmpArr[0] = "0_WEAPON_" + paidGate;
							} else {
								// Weapons for gate g sit at entry g + 16 of db_weapon.wi; an owned
								// weapon is paid out as its jade cost.
								Game.GameJade += db_weapon.wi[paidGate + 16]._jadecost;
								tmpArr[0] = "0_jade_" + db_weapon.wi[paidGate + 16]._jadecost;
							}
							
							if (!Game.GetCostumeUnlockState(paidGate)) {
								Game.UnlockCostumeByIndex(paidGate);
								tmpArr[1] = "1_COSTUME_" + paidGate;
							} else {
								Game.GameJade += cost_armor[paidGate];
								tmpArr[1] = "1_jade_" + cost_armor[paidGate];
							}
						}
						RefreshData();
						SetGiftListBuy(1);
						// Entries read as "slot_kind_value". For example, gate 2 with the costume
						// owned stores "1_jade_50" for the new_weapon scene, which NeedDialog
						// flags.
						PlayerPrefsX.SetStringArray("ItemInfo", tmpArr);
						PlayerPrefs.SetInt("NeedDialog", 1);
						Application.LoadLevel ("new_weapon");
					} else {
						DialogGlobal.dialogTips(false);
					}
				});
			}
			else if(dGifts[2].activeSelf)
			{
				// Tier -2 only closes the popups. Tier 0 is free and grants 18 jade without
				// payment. Tiers 1 and 2 go through the GIFT_DL_ products.
				int lv = CheckGiftLevelState(2); 
				if(lv == -2)
				{
					for(int i = 0 ; i < dGifts.Length ; i ++)
					{
						if(dGifts[i] != null)
						{
							dGifts[i].SetActive(false);
						}
					}
					isPopGift = false;
					return;
				}
				else if(lv == 0)
				{
					DialogGlobal.dialogGetItemTips(0, "jade", 18);
					DialogGlobal.dialogGetItemTipText("按确定键继续");
					Game.GameJade += 18;
					RefreshData();
					SetGiftListBuy(2);
					dGifts[2].SetActive(false);
					isPopGift = false;
					return;
				}

				Product _p = (Product)Enum.Parse(typeof(Product),"GIFT_DL_" + lv);
				PayCenter.pay(_p, (result, ProductID) => {
					if (result == PayResult.OK) {
						dGifts[2].SetActive(false);
						isPopGift = false;
						int level = CheckGiftLevelState(2);
						if(level == 1)
						{
							DialogGlobal.dialogGetItemTips(0, "jade", 40);
							Game.GameJade += 40;
						}
						else if(level == 2)
						{
							DialogGlobal.dialogGetItemTips(0, "jade", 70);
							Game.GameJade += 70;
						}
						RefreshData();
						SetGiftListBuy(2);
						DialogGlobal.dialogGetItemTipText("按确定键继续");
						DialogGlobal.dialogTips();
					} else {
						DialogGlobal.dialogTips(false);
					}
				});
			}
			else if(dGifts[3].activeSelf)
			{

				// The first callback grants a random gem through GetGem. The dialog shows GetGem's
				// return value, which is a slot index, as the amount.
				PayCenter.PayWithJade(Product.GIFT, () => {
					dGifts[3].SetActive(false);
					isPopGift = false;
					RefreshData();
					int tmpGiftType = UnityEngine.Random.Range(0, 3);
					tmpGiftType = 2;
					int tmpItemAmount = 1;
					string namePrefix = "jade";
					switch (tmpGiftType) {
					case 0:
						namePrefix = "jade";
						tmpItemAmount = UnityEngine.Random.Range(5, 16);
						break;
					case 1:
						namePrefix = "coin";
						tmpItemAmount = UnityEngine.Random.Range(500, 2000);
						break;
					case 2:
						namePrefix = "jewel";
						tmpItemAmount = UnityEngine.Random.Range(5, 16);
						tmpItemAmount = GetGem ();
						break;
					default:
						namePrefix = "coin";
						tmpItemAmount = UnityEngine.Random.Range(500, 2000);
						break;
					}
					DialogGlobal.dialogGetItemTips(0, namePrefix, tmpItemAmount);
					DialogGlobal.dialogGetItemTipText("按确定键继续");
					DialogGlobal.dialogTips();
				}, () => {
					// The second callback starts a JADE_0 purchase instead.
					PayCenter.pay(Product.JADE_0, (result, ProductID) => {
						if (result == PayResult.OK) {
							RefreshData();
							DialogGlobal.dialogTips();
						} else {
							DialogGlobal.dialogTips(false);
						}
					});
				});
			}
			return;
		}
		if(selectedState == 0)
		{
			GoToMissions();
		}
		else if(selectedState == 1)
		{
			// Menu buttons 0–3 load scenes; button 4 does nothing.
			switch(menuIndexs[1])
			{
				case 0:Application.LoadLevel("Skill");break;
				case 1:Application.LoadLevel("new_weapon");break;
				case 2:Application.LoadLevel("Status");break;
				case 3: Application.LoadLevel("shop");break;
				case 4:break;
			}
		}
		else if(selectedState == 2)
		{
			switch(menuIndexs[2])
			{
				// Each gift pack opens its own popup only when none is open yet.
				case 0: if(!isPopGift){dGifts[0].SetActive(true);isPopGift = true;}break;
				case 1: if(!isPopGift){dGifts[1].SetActive(true);isPopGift = true;}break;
				case 2: 
					if(!isPopGift)
					{
						dGifts[2].SetActive(true);
						int buyLevel = CheckGiftLevelState(2);
						// Tier 0 of the daily gift is free, so its price text is hidden.
						if(buyLevel == 0)
						{
							dGifts[2].transform.FindChild("dh_tc").FindChild("PriceText").gameObject.SetActive(false);
						}
						isPopGift = true;
					}
					break;
				case 3: if(!isPopGift){dGifts[3].SetActive(true);isPopGift = true;}break;
			}
		}
	}
}
