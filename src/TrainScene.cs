/*
 * Runs a training screen with six trainable stats, each with a saved grade from 0 to 10. Start
 * loads the saved grades and the localized texts, labels every row, then shows the selected row.
 * UpdateSelectState redraws the header, the cost and the level columns from the grade table
 * whenever the selection changes or a grade is bought. Enter pays the next grade's price and calls
 * TrainLevelUp, which raises the grade, saves it and refreshes the screen. The row index is shared
 * by trainList, the text arrays, cur_equip_grade and the first dimension of trainSkills, so all of
 * them must stay in the same order.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrainScene : BaseScene {

	public GameObject[] trainList;
	public Transform listBody;
	/// <summary>
	/// Resting Y of listBody when row 0 is selected; the scroll target adds one row height per row
	/// index.
	/// </summary>
	int listOriPosY = -865;
	equipitem[,] trainSkills = new equipitem[6,11]; //equip 6 * grade 11
	/// <summary>
	/// Kept in range by Update. lastSelectedListIndex holds the row that is currently scaled up and
	/// highlighted, so UpdateSelectState can undo it.
	/// </summary>
	int selectIndex;
	int lastSelectedListIndex;
	public Text coinText;
	public Text costText;
	public Text[] trainInfos;
	public Text[] levelText; //0 curLv,1 nextLv,2 MaxLv，未训练
	public Text[] skillLevelValueText; //训练技能Lv对应的值
	public GameObject[] arrowObjs;
	public Text skillEffectValueDesc; //技能效果描述
	int language=1;
	/// <summary>
	/// Saved grade per row: 0 means untrained and 10 or more means maxed. It also indexes the
	/// second dimension of trainSkills.
	/// </summary>
	int[] cur_equip_grade = new int[6]; //equipicon
	DB_EquipItem spt_ei;
	string[] thisitemStat = new string[6];
	int hpplus;
	int hitrate;
	int evasion;
	int endurance;
	int critical;
	int luck;
	int[] trainsItems=new int[6];
	string[] trainNames=new string[6];
	string[] trainDesc=new string[6];
	string[] trainSubDesc=new string[6];
	public Transform buttonActive;
	bool isMax=false;
	// Use this for initialization
	void Start () {
		DialogGlobal.setCanvas (this.transform);
		// Data must load before the list and the selection are drawn, since both read the names
		// and grades set here.
		InitData ();
		InitListInfo ();
		UpdateSelectState ();
		refreshData ();
	}

	void InitData()
	{
		hpplus=Crypto.Load_int_key("n21");
		hitrate=Crypto.Load_int_key("n08");
		evasion=Crypto.Load_int_key("n30");
		endurance=Crypto.Load_int_key("n28");
		critical=Crypto.Load_int_key("n32");
		thisitemStat[0]=Language.intxt[language, 143];
		thisitemStat[1]=Language.intxt[language, 147];
		thisitemStat[2]=Language.intxt[language, 148];
		thisitemStat[3]=Language.intxt[language, 146];
		thisitemStat[4]=Language.intxt[language, 154];
		thisitemStat[5]=Language.intxt[language, 145];

		//item id
		trainsItems[0]=0;
		trainsItems[1]=2;
		trainsItems[2]=3;
		trainsItems[3]=4;
		trainsItems[4]=1;
		trainsItems[5]=5;
		// Each row's name is text 247 plus that row's item id, so row 1 (id 2) takes text 249 and
		// row 4 (id 1) takes text 248.
		for(int b=0;b<trainNames.Length;b++) trainNames[b]=Language.intxt[language,247+trainsItems[b]];
		trainDesc[0]=Language.intxt[language, 163];
		trainDesc[1]=Language.intxt[language, 162];
		trainDesc[2]=Language.intxt[language, 167];
		trainDesc[3]=Language.intxt[language, 165];
		trainDesc[4]=Language.intxt[language, 161];
		trainDesc[5]=Language.intxt[language, 170];

		trainSubDesc[0]=Language.intxt[language, 143];
		trainSubDesc[1]=Language.intxt[language, 147];
		trainSubDesc[2]=Language.intxt[language, 148];
		trainSubDesc[3]=Language.intxt[language, 146];
		trainSubDesc[4]=Language.intxt[language, 154];
		trainSubDesc[5]=Language.intxt[language, 145];

		// Replaces the default array with the saved one; its length must cover every list row,
		// since InitListInfo indexes it per row.
		cur_equip_grade = PlayerPrefsX.GetIntArray("n20");
		spt_ei = GetComponent<DB_EquipItem>();
		// The table from DB_EquipItem replaces the empty 6 by 11 array; column g holds the price
		// and capacity of grade g.
		trainSkills = spt_ei.ei;
	}

	void InitListInfo()
	{
		for (int a = 0; a < trainList.Length; a ++)
		{
			if(trainList[a]!=null)
			{
				trainList[a].transform.FindChild("ks_001").gameObject.GetComponent<Image>().sprite = GetComponent<TextureTableManager>().spriteRectIcons[a];
				trainList[a].transform.FindChild("name").gameObject.GetComponent<Text>().text = trainNames[a];
				// Uses the same three label cases as UpdateSelectState, so a row reads the same
				// before and after it is selected.
				if(cur_equip_grade[a]>=10)
				{
					trainList[a].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "Lv.Max";
				}
				else if(cur_equip_grade[a]==0)
				{
					trainList[a].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "未训练";
				}
				else
				{
					trainList[a].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "Lv."+cur_equip_grade[a];
				}
			}
		}
	}

	public void refreshData()
	{
		coinText.text = "" + Game.GameCoin;
		GameObject obj = GameObject.FindGameObjectWithTag ("headIcon");
		if(obj!=null)
		{
			obj.GetComponent<hedax>().UpdateInfo();
		}
	}
	

	void SetMidTextShow(bool _isShow)
	{
		bool rIsShow=!_isShow;
		levelText[0].gameObject.SetActive(rIsShow);
		levelText[1].gameObject.SetActive(rIsShow);
		skillLevelValueText[0].gameObject.SetActive(rIsShow);
		skillLevelValueText[1].gameObject.SetActive(rIsShow);
		levelText[2].gameObject.SetActive(_isShow);
		skillLevelValueText[2].gameObject.SetActive(_isShow);
		
		arrowObjs[0].SetActive(rIsShow);
		arrowObjs[1].SetActive(rIsShow);
	}

	#region 更新上半部分描述文字
	public void UpdateSelectState()
	{
		int rIndex=selectIndex;
		// Row scale, highlight and scroll rebuild only when the selection changed. The header text
		// and the lower panel below are refreshed on every call.
		if(rIndex!=lastSelectedListIndex) 
		{
			// The previous row shrinks back to 84% and loses its highlight before the new row
			// takes full size.
			trainList[lastSelectedListIndex].transform.localScale=Vector3.one*0.84f;
			trainList[lastSelectedListIndex].transform.FindChild("xz").gameObject.SetActive(false);
			lastSelectedListIndex=rIndex;
			trainList[lastSelectedListIndex].transform.localScale=Vector3.one;
			trainList[lastSelectedListIndex].transform.FindChild("xz").gameObject.SetActive(true);

			float rMoveTime=0.25f;
			float rRowHeight=114.4f;
			float rMoveY=0;
			// The scroll target is base Y plus index times row height: row 3 gives -865 + 343.2 =
			// -521.8.
			if(rIndex>0) rMoveY=rIndex*rRowHeight;
			// Killing the running tween first keeps fast key presses from stacking moves on
			// listBody.
			listBody.DOKill ();
			listBody.DOLocalMoveY(listOriPosY + rMoveY, rMoveTime);
		}

		trainInfos[0].text=trainNames[rIndex];
		trainInfos[1].text=trainDesc[rIndex];

		skillEffectValueDesc.text="增加"+trainSubDesc[rIndex];
		buttonActive.gameObject.SetActive(true);
		isMax=false;
		// Maxed rows show one value, the capacity at the current grade, hide the action button and
		// return before any next-grade price is read, since grade 10 has no column 11.
		if(cur_equip_grade[rIndex]>=10)
		{
			trainList[rIndex].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "Lv.Max";
			SetMidTextShow(true);
			costText.text="";
			levelText[2].text=""+cur_equip_grade[rIndex];
			skillLevelValueText[2].text="+"+trainSkills[rIndex,cur_equip_grade[rIndex]]._capacity;
			buttonActive.gameObject.SetActive(false);
			isMax=true;
			return;
		}
		else if(cur_equip_grade[rIndex]==0)
		{
			// Untrained rows show a single column with the grade 0 capacity, but the cost is still
			// the grade 1 price.
			trainList[rIndex].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "未训练";
			SetMidTextShow(true);
			costText.text=""+trainSkills[rIndex, cur_equip_grade[rIndex]+1]._price+"";
			levelText[2].text="未训练";
			skillLevelValueText[2].text="+"+trainSkills[rIndex,cur_equip_grade[rIndex]]._capacity;
		}
		else
		{
			trainList[rIndex].transform.FindChild("name (1)").gameObject.GetComponent<Text>().text = "Lv."+cur_equip_grade[rIndex];
			SetMidTextShow(false);
			// Between grades both columns show: for grade 3 the cost is column 4's price and the
			// values are the capacities of columns 3 and 4.
			costText.text=""+trainSkills[rIndex, cur_equip_grade[rIndex]+1]._price+"";
			levelText[0].text=""+cur_equip_grade[rIndex];
			levelText[1].text=""+(cur_equip_grade[rIndex]+1);
			skillLevelValueText[0].text="+"+trainSkills[rIndex, cur_equip_grade[rIndex]]._capacity;
			skillLevelValueText[1].text="+"+trainSkills[rIndex, cur_equip_grade[rIndex]+1]._capacity;
		}
	}
	#endregion

	void ClickOk()
	{
		// Stops at grade 10 so the next-grade lookup stays within the 11 grade columns.
		if(cur_equip_grade[selectIndex]>=10) return;
		
		// With too few coins nothing happens; otherwise the price is taken (500 coins with price
		// 300 leaves 200), then the grade rises.
		if (Game.GameCoin >= trainSkills[selectIndex, cur_equip_grade[selectIndex]+1]._price)
		{
			Game.GameCoin -= trainSkills[selectIndex, cur_equip_grade[selectIndex]+1]._price;
			TrainLevelUp();
		}
		
	}
	
	void ClickBack()
	{
		changeScene("MainScene");
	}

	public void TrainLevelUp()
	{
		// Callers must keep the selected grade below 10, as ClickOk does. The stat fields below
		// are recomputed for the listed rows from each row's current grade, not only for the
		// changed row.
		cur_equip_grade[selectIndex]+=1;
		
		hitrate = trainSkills[0, cur_equip_grade[0]]._capacity; //命中
		endurance = trainSkills[1, cur_equip_grade[1]]._capacity; //耐久力
		critical = trainSkills[2, cur_equip_grade[2]]._capacity; //暴击
		evasion = trainSkills[3, cur_equip_grade[3]]._capacity; //回避
		luck = trainSkills[4, cur_equip_grade[4]]._capacity; //幸运
		
		// Saved under the same key that InitData reads, before the screen refreshes.
		PlayerPrefsX.SetIntArray("n20", cur_equip_grade);
		Crypto.Save_int_key("n26", trainSkills[5, cur_equip_grade[5]]._capacity); //生命
		UpdateSelectState();
		refreshData();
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
			// Up and down clamp at the ends instead of wrapping; left and right do nothing here.
			selectIndex--;
			if(selectIndex<0)
			{
				selectIndex=0;
			}
			UpdateSelectState();
		}
		else if(Keyboard.isKeyDownDown)
		{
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
