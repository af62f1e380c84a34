/*
 * Runs a shop menu. Start may first show saved item-received tips, then slides in the shop
 * character, highlights the selected entry and shows the coin count. Left and right wrap around
 * the entries, Enter loads the chosen scene, and releasing Back returns home. While DialogGlobal
 * handles a key, the menu ignores that input.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponScene : BaseScene {


	public GameObject[] shopItems;
	public GameObject cashShopPrefab;
	public GameObject tipObj;

	public Text coinText;
	
	int selectIndex;
	int lastSelectedIndex;

	// Use this for initialization
	void Start () {
		DialogGlobal.setCanvas (this.transform);
		// A positive NeedDialog flag means tips are waiting; both keys are cleared afterwards so
		// the tips show only once.
		int needDialog = PlayerPrefs.GetInt ("NeedDialog", -1);
		if (needDialog > 0) {
			string[] info = PlayerPrefsX.GetStringArray ("ItemInfo", "0_huyouyin_0", 2);
			for(int i = 0; i < info.Length; i++){
				// Each entry splits on '_' into a number, a name and a number. Entries whose name
				// matches the default's middle part are skipped; entry 0 becomes the main tip and
				// later entries become sub items.
				string[] tips = info[i].Split('_');
				if(tips[1] != "huyouyin"){
					if(i == 0){
						DialogGlobal.dialogGetItemTips(int.Parse(tips[0]), tips[1], int.Parse(tips[2]));
					}else{
						DialogGlobal.dialogGetItemTipSubItems(int.Parse(tips[0]), tips[1], int.Parse(tips[2]));
					}
				}
			}
			DialogGlobal.dialogGetItemTipText("武器,防具购买后需要装备才有效！");
			
			PlayerPrefs.SetInt("NeedDialog", -1);
			PlayerPrefs.SetString("ItemInfo", "");
		}

		InitList();
		RefreshData();
		
		
		if(Game.buyWeaponStageIndex!=0)
		{
			// The stored index is one-based, with 0 meaning none, so 3 selects entry 2; it is
			// reset so the preselect happens only once.
			selectIndex = Game.buyWeaponStageIndex - 1;
			Game.buyWeaponStageIndex = 0;
		}
		UpdateSelectState();
	}
	
	void InitList()
	{
		GameObject.Find ("npc_shop").transform.localPosition = new Vector3 (-775f, -67f, 0f);
		GameObject.Find ("npc_shop").transform.DOLocalMoveX (-375f, 0.55f);
		// The tip appears after the 0.55 s slide has finished.
		Invoke ("AwakeTip", 0.8f);
		for (int a = 0; a < shopItems.Length; a ++)
		{
			shopItems[a].transform.FindChild("xuanzhong").gameObject.SetActive(false);
			shopItems[a].transform.localScale=Vector3.one*0.85f;
			shopItems[a].transform.FindChild("ui_weapon").FindChild("AE").gameObject.SetActive(false);
		}
	}

	void AwakeTip()
	{
		tipObj.SetActive (true);
	}
	
	public void RefreshData()
	{
		coinText.text = "" + Game.GameCoin;
		GameObject obj = GameObject.FindGameObjectWithTag ("headIcon");
		if(obj!=null)
		{
			obj.GetComponent<hedax>().UpdateInfo();
		}
	}

	void UpdateSelectState()
	{
		// All entries are reset only when the selection changed; the selected one is highlighted
		// again on every call.
		if (lastSelectedIndex != selectIndex)
		{
			for (int a = 0; a < shopItems.Length; a ++)
			{
				shopItems[a].transform.FindChild("xuanzhong").gameObject.SetActive(false);
				shopItems[a].transform.localScale=Vector3.one*0.85f;
				shopItems[a].transform.FindChild("ui_weapon").FindChild("AE").gameObject.SetActive(false);
			}
			lastSelectedIndex=selectIndex;
		}
		shopItems [selectIndex].transform.FindChild ("ui_weapon").FindChild ("AE").gameObject.SetActive (true);
		shopItems[selectIndex].transform.FindChild("xuanzhong").gameObject.SetActive(true);
		shopItems[selectIndex].transform.localScale=Vector3.one;
	}
	
	void GoToScene()
	{
		string sceneName="Forge";
		// Entries 1 and 2 save shop kind 5 or 6 and open new_cashShop; any other index opens
		// Forge.
		switch(selectIndex)
		{
		case 0:
			sceneName="Forge";
			break;
		case 1:
			Crypto.Save_int_key("cashshopkind",5);
			sceneName="new_cashShop";
			break;
		case 2:
			Crypto.Save_int_key("cashshopkind",6);
			sceneName="new_cashShop";
			break;
		case 3:
			sceneName="Forge";
			break;
		}
		Application.LoadLevel(sceneName);
	}
	
	void BackToMain()
	{
		Application.LoadLevel ("home_new2");
	}

	// Update is called once per frame
	void Update () {
		// Keys handled by an open dialog are not also applied to the menu.
		if (DialogGlobal.handleKey ()) {
						return;
				}

		if(Keyboard.isKeyDownLeft)
		{
			// Left and right wrap around: left from entry 0 goes to the last entry.
			selectIndex--;
			if(selectIndex<0)
			{
				selectIndex=shopItems.Length-1;
			}
			UpdateSelectState();
		}
		else if(Keyboard.isKeyDownRight)
		{
			selectIndex++;
			if(selectIndex>shopItems.Length-1)
			{
				selectIndex=0;
			}
			UpdateSelectState();
		}
		else if(Keyboard.isKeyDownUp)
		{
			UpdateSelectState();
		}
		else if(Keyboard.isKeyDownDown)
		{
			UpdateSelectState();
		}
		else if(Keyboard.isKeyDownEnter)
		{
			GoToScene();
		}
		else if(Keyboard.isKeyUpBack)
		{
			// Back acts on key release, unlike the other keys.
			BackToMain();
		}
		
	}
}
