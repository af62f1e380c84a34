/*
 * Runs a weapon list where each row can be bought, equipped or upgraded. Row a reads its owned
 * state from unlock_weapon[a], but its seed and upgrade level from index a + 6, and the equipped
 * weapon is stored as a + 6. UpdateSelectState recomputes the selected weapon's stats into the
 * selweapon fields through SetUpWeapon. The equip and forge steps save those fields, so
 * UpdateSelectState must run for the current row before either of them. menuState steps through a
 * chain of forge dialogs: Enter moves forward, Back moves back, and Up and Down are ignored
 * outside main.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponEquipScene : BaseScene {

	public GameObject[] trainList;
	public Transform listBody;
	/// <summary>
	/// Resting Y of listBody for row 0; each selected row index adds one row height.
	/// </summary>
	int listOriPosY = -290;
	public GameObject weaponKindIcon;
	public Text[] weaponDESCs;
	public GameObject[] buttons;
	public GameObject[] forgeDialogs;
	int selectIndex;
	int lastSelectedListIndex;
	public Text coinText;
	public Text costText;
	public GameObject blackObj;
	int selectState;
	
	/// <summary>
	/// Per-row owned flag: 0 means not owned, 1 or more means owned.
	/// </summary>
	int [] unlock_weapon = new int[20];
	int[] weapon_seed = new int[26];
	int[] costume_seed = new int[26];
	int[] weapon_plusup = new int[26];
	int[] weapon_level = new int[26];
	/// <summary>
	/// The equipped weapon as a row index plus 6; it is -1 until loaded.
	/// </summary>
	int cur_weapon=-1;
	int cur_equip=-1;
	int selectweapon=-1;
	int selectequip=-1;
	
	//임시 변수
	Language_Costume script_name;
	WeaponStat script_weaponstat;
	Cha_Costume_shop script_costume;
	Cha_Weapon script_weapon;
	
	int chalv;
	//想定变数
	//순수 무기스펙
	int selweapon_meshkind;
	int selweapon_kind;
	int selweapon_grade;
	int selweapon_name;
	int selweapon_maxatk;
	int selweapon_minatk;
	float selweapon_spd;
	int selweapon_special;
	int selweapon_special_txt;
	
	
	//강화시 추가 히트
	int selweapon_upgrade;
	int upgradelimit;
	int selweapon_upgradeATK;
	int[] lastWeaponATK = new int[2];
	//갑옷 추가 스펙
	int selequip_index;
	int selequip_special;
	int selequip_hp;
	
	//필요레벨
	int[] reqLvFactor_weapon = new int[]{0, 5, 10, 15, 20, 25, 30, 35, 40, 45};
	int[] reqLvFactor_equip = new int[]{0, 5, 10, 15, 20, 25, 30, 35, 40, 45};
	/// <summary>
	/// Drives ForgeWeapon and ClickBack: from main, the states forge, forge-1, forge-2 and forge-3
	/// each show a different dialog.
	/// </summary>
	string menuState = "main"; // main forge forge-1 forge-2



	void Start () {

		DialogGlobal.setCanvas (this.transform);
		InitData ();
		InitList ();
		UpdateSelectState ();
		refreshData ();
		// Row 0 gets its highlight here because InitList turns off every highlight, and
		// UpdateSelectState only moves the highlight when the selection changes.
		trainList[0].transform.FindChild("xz").gameObject.SetActive(true);
	}

	void InitData()
	{
		unlock_weapon = PlayerPrefsX.GetIntArray ("n40");	
		//비쥬얼 셋팅
		script_weaponstat = GetComponent<WeaponStat>();
		script_name = GetComponent<Language_Costume>();
		cur_equip = Crypto.Load_int_key("n05");
		cur_weapon = Crypto.Load_int_key("n44");
		weapon_seed = PlayerPrefsX.GetIntArray("n41");
		costume_seed = PlayerPrefsX.GetIntArray("n45");
		weapon_plusup = PlayerPrefsX.GetIntArray("n19");
		// ForgeWeapon writes this array back after each upgrade.
		weapon_level = PlayerPrefsX.GetIntArray("weapon_level");
		chalv = Crypto.Load_int_key("n47");
	}
	
	void InitList()
	{
		for (int a = 0; a < trainList.Length; a ++)
		{
			if(trainList[a]!=null)
			{
				trainList[a].transform.FindChild("xz").gameObject.SetActive(false);
				trainList[a].transform.FindChild("ks_di").GetComponent<Image>().sprite = GetComponent<TextureTableManager>().spriteRectIcons[0];
				trainList[a].transform.FindChild("ks_001").gameObject.GetComponent<Image>().sprite = GetComponent<TextureTableManager>().spriteRectIcons[a+1];
				// Names come from texts 71 onward, so row a shows text 71 + a.
				trainList[a].transform.FindChild("name").gameObject.GetComponent<Text>().text = script_name.txt_cos[1, 71 + a];
				
				// Owned rows say so. Unowned rows show whether the character level reaches that
				// row's entry in reqLvFactor_weapon; for example, row 2 needs level 10.
				if(unlock_weapon[a] >= 1)
				{
					trainList[a].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "已拥有";
				}
				else if(unlock_weapon[a]==0)
				{
					if(chalv>=reqLvFactor_weapon[a])
					{
						trainList[a].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "可购买";
					}
					else
					{
						trainList[a].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "需要Lv."+reqLvFactor_weapon[a];
					}
				}
				else
				{
					trainList[a].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "Lv."+unlock_weapon[a];
				}
			}
		}
	}

	public void SetUpWeapon(int _seed, int _index) {
		//무기 스탯됮 계산 되었으니 가져와서 사용
		script_weaponstat.SetStat(_seed);
		selweapon_meshkind = script_weaponstat.weapon_meshkind;
		selweapon_kind = script_weaponstat.weapon_kind;
		selweapon_grade = script_weaponstat.weapon_grade;
		selweapon_name = script_weaponstat.weapon_name;
		
		
		selweapon_upgradeATK = script_weaponstat.weapon_upgradeATK;
		// Upgrades add a fixed amount per level to both ends of the range: a base of 10-20 with 3
		// per level, at level 2, gives 16-26.
		selweapon_maxatk = script_weaponstat.weapon_maxatk + selweapon_upgradeATK * weapon_level[_index+6];
		selweapon_minatk = script_weaponstat.weapon_minatk + selweapon_upgradeATK * weapon_level[_index+6];
		selweapon_spd = script_weaponstat.weapon_spd;
		selweapon_special = script_weaponstat.weapon_special;
		selweapon_special_txt = script_weaponstat.weapon_special_txt;
		
	}
	
	
	public void SetUpArmor(int _index) {
		// Unpacks a decimal-packed value: the last two digits, then two single digits, then the
		// rest. For 123456 this gives index 56, digits[0] = 4, special 3 and hp 12.
		selequip_index = _index % 100;
		_index /= 100;
		int[] digits = new int[2];
		for (int i = 0; i < 2; i++)
		{
			digits[i] = _index % 10;
			_index /= 10;
		}
		
		selequip_special = digits[1];
		selequip_hp = _index;
	} 
	
	
	public void refreshData()
	{
		coinText.text = "" + Game.GameCoin;
	}

	public void UpdateSelectState()
	{
		int rIndex=selectIndex;
		if(rIndex!=lastSelectedListIndex) 
		{
			trainList[lastSelectedListIndex].transform.localScale=Vector3.one*0.84f;
			trainList[lastSelectedListIndex].transform.FindChild("xz").gameObject.SetActive(false);
			lastSelectedListIndex=rIndex;
			trainList[lastSelectedListIndex].transform.localScale=Vector3.one;
			trainList[lastSelectedListIndex].transform.FindChild("xz").gameObject.SetActive(true);

			float rMoveTime=0.25f;
			float rRowHeight=114.4f;
			float rMoveY=0;
			// Row 2 scrolls to -290 + 228.8 = -61.2.
			if(rIndex>0) rMoveY=rIndex*rRowHeight;
			listBody.DOKill ();
			listBody.DOLocalMoveY(listOriPosY + rMoveY, rMoveTime);
		}
		// Stats are computed from the seed and level at the offset index, filling the fields that
		// the texts below and EquipWeapon read.
		SetUpWeapon(weapon_seed[rIndex+6],rIndex);
		
		string levelSuffix="";
		if(weapon_level[rIndex+6]>0) {
			levelSuffix="+"+weapon_level[rIndex+6];
		}
		weaponDESCs[0].text=""+script_name.txt_cos[1,71+rIndex]+levelSuffix;
		weaponDESCs[1].text=""+selweapon_minatk+" - "+selweapon_maxatk;
		// Speed is shown times 100 with one decimal, so 0.85 shows as 85.0.
		weaponDESCs[2].text=(selweapon_spd*100).ToString("F1"); //ATK.SPD
		//攻击范围图标 显示图片
		weaponDESCs[3].text=""+script_name.txt_cos[1,120];

		weaponDESCs[4].text=""+script_name.txt_cos[1,selweapon_special_txt];
		weaponKindIcon.GetComponent<Image>().sprite = GetComponent<TextureTableManager>().spriteSubIcons[selweapon_kind];

		//更新确定按钮状态
		for (int i = 0; i < buttons.Length; i++) {
			if(buttons[i]!=null)
			{
				buttons[i].SetActive(false);
			}
		}
		// All buttons were hidden above, so exactly one shows: buy when not owned, equip when
		// owned but not equipped, forge when this row is the equipped weapon.
		if(unlock_weapon[rIndex]>=1)
		{
			if(cur_weapon==(rIndex + 6))
			{
				buttons[2].SetActive(true); //显示强化
			}
			else
			{
				buttons[1].SetActive(true); //显示装备
			}
		}
		else
		{
			buttons[0].SetActive(true); //显示购买 
		}
	}

	void ClickOk()
	{
		// Takes the same three cases as the buttons in UpdateSelectState, so Enter does what the
		// visible button says.
		int rIndex=selectIndex;
		//已解锁
		if(unlock_weapon[rIndex]>=1) 
		{
			if(cur_weapon==(rIndex+6)) ForgeWeapon(); //已装备
			else EquipWeapon();//未装备
		}
		else BuyWeapon();
	}
	
	void ClickBack()
	{
		// Back from main leaves for the new_weapon scene. From forge or forge-3 it closes the
		// dialogs, and from forge-1 it reopens the first forge dialog. From forge-2 it opens the
		// result dialog and moves to forge-3, because the upgrade was already applied when forge-2
		// began.
		switch (menuState)
		{
		case "main":
			changeScene("new_weapon");
			break;
		case "forge":
			HideAllForgeDialogs();
			menuState = "main";
			break;
		case "forge-1":
			HideAllForgeDialogs();
			menuState = "forge";
			blackObj.SetActive(true);
			forgeDialogs[0].SetActive(true);
			break;
		case "forge-2":
			HideAllForgeDialogs();
			menuState = "forge-3";
			blackObj.SetActive(true);
			forgeDialogs[3].SetActive(true);
			
			break;
		case "forge-3":
			HideAllForgeDialogs();
			menuState = "main";
			break;
		default:
			HideAllForgeDialogs();
			menuState = "main";
			break;
		}
		
	}

	void BuyWeapon()
	{
		BuySuccess();
	}
	
	void BuySuccess()
	{
		// Marks the row owned and saves it, then relabels the list and redraws the buttons so that
		// equip replaces buy.
		unlock_weapon[selectIndex]=1;
		PlayerPrefsX.SetIntArray ("n40",unlock_weapon);
		InitList();
		UpdateSelectState();
	}

	void EquipWeapon()
	{
		//use weapon
		selectweapon=selectIndex;
		// Relies on the selweapon fields from the last UpdateSelectState, which ran for this same
		// row.
		cur_weapon=selectweapon + 6;
		Crypto.Save_int_key("n44",selectweapon + 6);
		// Stats are saved packed: mesh kind 7 with kind 2 becomes 207, speed 0.857 becomes 85
		// after truncation, and grade 3 with special 4 becomes 34.
		Crypto.Save_int_key("n34",selweapon_meshkind + selweapon_kind*100);
		
		Crypto.Save_int_key("n31", selweapon_maxatk);
		Crypto.Save_int_key("n04", selweapon_minatk);
		Crypto.Save_int_key("n35", (int)(selweapon_spd*100));
		Crypto.Save_int_key("n38", selweapon_grade *10 + selweapon_special);
		InitList();
		UpdateSelectState();
	}

	void ForgeWeapon()
	{
		Debug.Log("forge");
		if(menuState=="main")
		{
			menuState="forge";
			HideAllForgeDialogs();
			selectweapon=selectIndex;
			cur_weapon=selectweapon+6;
			// Level 10 is the cap: at that level the forge menu does not open and the state
			// returns to main.
			if(weapon_level[cur_weapon] > 9 ){ menuState="main";return;}
			blackObj.SetActive(true);
			forgeDialogs[0].SetActive(true);
		}
		else if(menuState=="forge")
		{
			menuState="forge-1";
			HideAllForgeDialogs();
			blackObj.SetActive(true);
			forgeDialogs[1].SetActive(true);
		}
		else if(menuState=="forge-1")
		{
			menuState="forge-2";
			HideAllForgeDialogs();
			blackObj.SetActive(true);
			forgeDialogs[2].SetActive(true);
			
			
			selectweapon=selectIndex;
			
			cur_weapon=selectweapon+6;
			
			// The old range is kept so the result dialog can show the values before and after.
			lastWeaponATK[0]=selweapon_minatk;
			lastWeaponATK[1]=selweapon_maxatk;
			// The level rises and the stats are recomputed before saving, so the saved attack
			// already includes the new level.
			weapon_level[cur_weapon]++;
			SetUpWeapon(weapon_seed[selectweapon+6],selectweapon);
			
			PlayerPrefsX.SetIntArray("weapon_level",weapon_level);
			
			//use weapon
			Crypto.Save_int_key("n44",selectweapon + 6);
			Crypto.Save_int_key("n34",selweapon_meshkind + selweapon_kind*100);
			
			Crypto.Save_int_key("n31", selweapon_maxatk);
			Crypto.Save_int_key("n04", selweapon_minatk);
			Crypto.Save_int_key("n35", (int)(selweapon_spd*100));
			Crypto.Save_int_key("n38", selweapon_grade *10 + selweapon_special);
			// The result dialog is filled here, though it only shows at the next step.
			forgeDialogs[3].transform.FindChild("Text (6)").GetComponent<Text>().text=""+lastWeaponATK[0]+" - "+lastWeaponATK[1];
			forgeDialogs[3].transform.FindChild("Text (9)").GetComponent<Text>().text=""+selweapon_minatk+" - "+selweapon_maxatk;
			
		}
		else if(menuState=="forge-2")
		{
			menuState="forge-3";
			HideAllForgeDialogs();
			blackObj.SetActive(true);
			forgeDialogs[3].SetActive(true);
			
			
			// Redraws the row so its name shows the new +level.
			UpdateSelectState();
		}
		else if(menuState=="forge-3")
		{
			HideAllForgeDialogs();
			UpdateSelectState();
			menuState="main";
		}
		
	}

	void HideAllForgeDialogs()
	{
		for (int a = 0; a < forgeDialogs.Length; a ++)
		{
			if(forgeDialogs[a]!=null)
			{
				forgeDialogs[a].SetActive(false);
			}
		}
		// The backdrop is hidden too; callers that open another dialog turn it back on.
		blackObj.SetActive(false);
	}
	// Update is called once per frame
	
	void Update () {
		
		if(Keyboard.isKeyDownLeft)
		{
		}
		else if(Keyboard.isKeyDownRight)
		{
		}
		else if(Keyboard.isKeyDownUp)
		{
			// Selection is locked outside main, so Enter during the forge steps still acts on the
			// equipped row through ClickOk.
			if(menuState!="main")return;
			selectIndex--;
			if(selectIndex<0)
			{
				selectIndex=0;
			}
			UpdateSelectState();
		}
		else if(Keyboard.isKeyDownDown)
		{
			if(menuState!="main")return;
			selectIndex++;
			if(selectIndex>trainList.Length-1)
			{
				selectIndex=trainList.Length-1;
			}
			UpdateSelectState();
		}
		else if(Keyboard.isKeyDownEnter)
		{
			ClickOk();
			
			
		}
		else if(Keyboard.isKeyDownBack)
		{
			ClickBack();
		}
	}

}
