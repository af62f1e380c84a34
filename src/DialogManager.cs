/*
 * Runs scripted conversation scenes. Start picks a script from Game.guideBattle and the Game
 * flags, fills the cell, action and selection lists, and shows the first line. Each Enter or Down
 * press reaches HandleKey through Update, which calls NextText. NextText shows the cell at
 * textIndex via ShowMessage, then fires every action and selection whose dShowID equals that
 * cell's dId. ShowMessage sets isLock and a coroutine clears it after lockTime, so input is
 * ignored while text types out. When textIndex passes the last cell, GoToBattleScene loads the
 * next scene, chosen by the same Game flags.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One spoken line. dPos selects the slot in charas, dPic the sprite in charaPics, dContext is the
/// typed text, and a non-zero dEffect shakes the speaker. dId is what actions and selections match
/// on, not the list position.
/// </summary>
public class dialogCell
{
    public int dId;
    public string dName;
    public int dPos;
    public int dPic;
    public string dContext;
    public int dType;
    public int dEffect;
    public dialogCell(int _Id, string _name, int _pos, int _pic, string _context, int _type, int _effect)
    {
        dId = _Id;
        dName = _name;
        dPos = _pos;
        dPic = _pic;
        dContext = _context;
        dType = _type;
        dEffect = _effect;
    }
}

/// <summary>
/// A side effect tied to a line, which fires when dShowID equals the shown cell's dId. dActionId
/// chooses the effect in ShowSubInfo: -1 hides the item tip, 1 shows it, 2 spawns a name picture, 3
/// unparents name pictures and 4 shows an extra object. dPic is the index that effect uses.
/// </summary>
public class dialogAction
{
    public int dId;
    public int dShowID;
    public int dActionId;
    public int dPic;
    public dialogAction(int _dId, int _dShowID, int _dActionId, int _dPic)
    {
        dId = _dId;
        dShowID = _dShowID;
        dActionId = _dActionId;
        dPic = _dPic;
    }
}
/// <summary>
/// A choice offered when the cell whose dId equals dShowID is shown. dSelectID is the button slot
/// in selectObjs, and dFlag picks which callbacks slot ShowSelection fills.
/// </summary>
public class dialogSelection
{
    public int dId;
    public int dShowID;
    public int dSelectID;
    public string dSelectText;
    public int dFlag;
    public System.Action<int, string> dCallback;
    public dialogSelection(int _dId, int _dShowID, int _dSelectId, string  _dSelectText, int _dFlag, System.Action<int, string> _dCallback)
    {
        dId = _dId;
        dShowID = _dShowID;
        dSelectID = _dSelectId;
        dSelectText = _dSelectText;
        dFlag = _dFlag;
        dCallback = _dCallback;
    }
}

public class DialogManager : BaseScene {

    /// <summary>
    /// Script for the current scene, filled once in Start. Cells are read in list order by
    /// textIndex.
    /// </summary>
    List<dialogCell> dialogCellList = new List<dialogCell>();
    List<dialogAction> dialogActionList = new List<dialogAction>();
    List<dialogSelection> dialogSelectionList = new List<dialogSelection>();

    /// <summary>
    /// True while a line is typing and after the script ends. HandleKey swallows all input while it
    /// is set.
    /// </summary>
    bool isLock = false;

    public GameObject[] charas;
    public Sprite[] charaPics;
    public Sprite[] itemPics;
    /// <summary>
    /// Only nameTitles[0] is written, so the speaker name always goes there whatever dPos is.
    /// </summary>
    public Text[] nameTitles;
    public Text dialogContext;
    public GameObject textContinue;
    public Transform[] namePoses;
    public GameObject subItemTip;
    public GameObject NamePrefab;
    public GameObject[] selectObjs;
    public GameObject[] showActionObjs;

    /// <summary>
    /// Position of the next cell NextText will show. ShowMessage advances it, so once a line
    /// appears it already points one past that line.
    /// </summary>
    int textIndex = 0;
    /// <summary>
    /// Cell count captured after the script is built. When textIndex reaches it, the dialog ends.
    /// </summary>
    int maxTextIndex = 0;
    /// <summary>
    /// Serves both as the cap on typing time and as the wait before input unlocks, so the lock
    /// lasts 1.5 s even for short lines.
    /// </summary>
    float lockTime = 1.5f;

    public int sceneID = 0;

    bool isSelect = false;
    /// <summary>
    /// Highlighted choice, kept between 0 and 1 by HandleKey. It indexes both selectObjs and
    /// callbacks.
    /// </summary>
    int selectIndex = 0;

    /// <summary>
    /// Two handlers, stored by selection flag and invoked by selectIndex. Choice slot 0 must carry
    /// flag 0 and slot 1 flag 1 for a press to run the matching handler.
    /// </summary>
    System.Action[] callbacks = new System.Action[2];

	// Use this for initialization
	void Start () {
        // The guide step doubles as the scene selector. Values above 2 fall through to the failure
        // script or the arena script.
        sceneID = Game.guideBattle;
        bool textSet = false;
        if (sceneID == 0)
        {
            textSet = true;
            dialogCellList.Add(new dialogCell(0, "曹操", 0, 0, "一路辛苦！我们来扫荡周边的敌人怎么样", 0, 0));
            dialogCellList.Add(new dialogCell(1, "夏侯惇", 1, 5, "可是我的盘缠用光了，没钱招兵买马", 0, 0));
            dialogCellList.Add(new dialogCell(2, "曹操", 0, 0, "这是给你的，拿去买些战斗物品", 0, 0));
            dialogCellList.Add(new dialogCell(3, "夏侯惇", 1, 6, "听说你有件宝物，叫青釭剑，能否借…", 0, 0));
            dialogCellList.Add(new dialogCell(4, "???", 0, 12, "大哥的青釭剑岂能轻易借人，我这把魔神大剑锋利无比，先借你用一阵", 0, 0));
            dialogCellList.Add(new dialogCell(5, "夏侯惇", 1, 7, "你…你是谁？", 1, 0));
            dialogCellList.Add(new dialogCell(6, "装备店老板娘", 0, 12, "我是装备店老板娘。荡平敌寇，你得经常光临我的小店。", 0, 0));
            dialogCellList.Add(new dialogCell(7, "夏侯惇", 1, 4, "魔神大剑？那我就将就着用用吧", 0, 0));
            dialogCellList.Add(new dialogCell(8, "曹操", 0, 0, "那么，我们开始吧。", 0, 0));
            dialogCellList.Add(new dialogCell(9, "夏侯惇", 1, 7, "好吧，我的小宇宙要爆发了！", 1, 0));

            dialogActionList.Add(new dialogAction(0, 0, 2, 1));
            dialogActionList.Add(new dialogAction(0, 1, 3, 1));
            dialogActionList.Add(new dialogAction(0, 2, 4, 0));
            dialogActionList.Add(new dialogAction(1, 3, -1, -1));
            dialogActionList.Add(new dialogAction(2, 4, 4, 1));
            dialogActionList.Add(new dialogAction(3, 5, -1, -1));
        }
        else if (sceneID == 1)
        {
            dialogCellList.Add(new dialogCell(0, "???", 0, 14, "是不是感觉很强大？我来教你更强大的技能！", 0, 0));
            dialogCellList.Add(new dialogCell(1, "夏侯惇", 1, 4, "有多强大？", 0, 0));
            dialogCellList.Add(new dialogCell(2, "???", 0, 14, "跟我来，到我的技能店铺去，这可不是随便告诉别人的", 0, 0));
            dialogActionList.Add(new dialogAction(0, 0,2,3));
            dialogActionList.Add(new dialogAction(0, 1,3,3));
            textSet = true;
        }
        else if (sceneID == 2)
        {
            textSet = true;
            dialogCellList.Add(new dialogCell(0, "装备店老板娘", 0, 12, "魔神大剑好用吗？", 0, 0));
            dialogCellList.Add(new dialogCell(1, "夏侯惇", 1, 4, "果然是神器！", 0, 0));
            dialogCellList.Add(new dialogCell(2, "装备店老板娘", 0, 12, "我要收回了，需要时随时来[装备]店找我", 0, 0));
            dialogCellList.Add(new dialogCell(3, "夏侯惇", 1, 4, "慢着！", 0, 0));
            dialogCellList.Add(new dialogCell(4, "装备店老板娘", 0, 12, "那么，后会有期", 0, 0));
            dialogSelectionList.Add(new dialogSelection(0, 3, 0, "我要直接买下[魔神大剑]", 0, ((result, info) => { })));
            dialogSelectionList.Add(new dialogSelection(0, 3, 1, "暂时不买", 1, ((result, info) => { })));
        }
        else if (Game.firstFailed == 1 && sceneID > 2)
        {
            textSet = true;

            charas[1].GetComponent<Image>().sprite = charaPics[5];
            dialogCellList.Add(new dialogCell(0, "装备店老板娘", 0, 12, "怎么被打败了，灰头土脸的。", 0, 0));
            dialogCellList.Add(new dialogCell(1, "夏侯惇", 1, 5, "敌人太多了，装备又不行。", 0, 0));
            dialogCellList.Add(new dialogCell(2, "装备店老板娘", 0, 12, "推荐你去领“等级礼包”，里面有最好的武器与防具。", 0, 0));
            dialogCellList.Add(new dialogCell(3, "夏侯惇", 1, 4, "有这种好事情，快点给我。", 0, 0));
            dialogCellList.Add(new dialogCell(4, "装备店老板娘", 0, 12, "等着我去拿，就在主界面右下角的礼包里面。",0,0));
        }

        // Scripts set above start immediately. Otherwise only the arena script can start; if
        // Game.haveOpenFightArena is not 0, nothing is shown, maxTextIndex stays 0, and the first
        // Enter goes straight to GoToBattleScene.
        if (textSet)
        {
            maxTextIndex = dialogCellList.Count;
            NextText();
        }
        else
        {
            if (Game.haveOpenFightArena == 0)
            {
                charas[1].GetComponent<Image>().sprite = charaPics[3];
                // dIds repeat from 1 to 4 in this script. No actions or selections are added here,
                // so the repeats match nothing.
                dialogCellList.Add(new dialogCell(0, "PVP斗士", 0, 11, "又来了个新人，肯定是个战斗力5的。。。", 0, 0));
                dialogCellList.Add(new dialogCell(1, "夏侯惇", 1, 3, "你才是渣渣那。", 0, 0));
                dialogCellList.Add(new dialogCell(2, "PVP斗士", 0, 11, "咳咳，战斗力居然这么高。不过，这里战斗力高的人多了去了，那些装备极品武器，100W战斗力的都有。", 0, 0));
                dialogCellList.Add(new dialogCell(3, "夏侯惇", 1, 6, "哇，100W战斗力，那我怎么打得过他们。", 0, 0));
                dialogCellList.Add(new dialogCell(4, "PVP斗士", 0, 11, "放心，会根据你的等级来匹配对手，只要你及时购买“等级礼包”里面的装备。想赢不难。", 0, 0));
                dialogCellList.Add(new dialogCell(1, "夏侯惇", 1, 4, "那些装备要好多勾玉，我在这里赢了能有什么好处？", 0, 0));
                dialogCellList.Add(new dialogCell(2, "PVP斗士", 0, 11, "这里的仓库里面有大量的勾玉，金币。赢了就能拿，输了也没有惩罚。", 0, 0));
                dialogCellList.Add(new dialogCell(3, "夏侯惇", 1, 7, "哇，发财了，我要打100个。", 0, 0));
                dialogCellList.Add(new dialogCell(4, "PVP斗士", 0, 11, "想得美，每天只能打5场。对了，我还不知道你叫什么名字那。",0,0));
                maxTextIndex = dialogCellList.Count;
                NextText();
            }
        }
	}
    public void ShowMessage(int _pos, int _picId, string _name, string _text, float _lastTime,int _effect=0)
    {
        // An out-of-range slot returns before textIndex advances or the lock is set, so the same
        // cell would be read again on the next call.
        if (_pos >= charas.Length)
        {  
            return;
        }
        // Dims every slot to gray (144/255) and hides slots with no sprite, so only the speaker
        // set below appears at full brightness.
        for (int i = 0; i < charas.Length;i++ )
        {
            if (charas[i] != null)
            {
                float color = 144f / 255f;
                charas[i].GetComponent<Image>().color = new Color(color, color, color);
                if (charas[i].GetComponent<Image>().sprite == null)
                {
                    charas[i].SetActive(false);
                }
                else
                {
                    charas[i].SetActive(true);
                }
            }
        }

        // With an out-of-range picture id, the speaker keeps its old sprite and stays dimmed; only
        // the name and text change.
        if (_picId < charaPics.Length)
        {
            charas[_pos].GetComponent<Image>().sprite = charaPics[_picId];
            charas[_pos].GetComponent<Image>().color = new Color(1,1,1);
            charas[_pos].GetComponent<Image>().SetNativeSize();

            if (_effect != 0)
            {
                // Completing any running tween on the transform first lets the new shake start
                // from the resting position.
                DOTween.Kill(charas[_pos].transform, true);
                charas[_pos].transform.DOShakePosition(0.95f, 30, 10, 90, false);
            }                

            if (charas[_pos].GetComponent<Image>().sprite == null)
            {
                charas[_pos].SetActive(false);
            }
            else
            {
                charas[_pos].SetActive(true);
            }
        }
        nameTitles[0].text = "" + _name;
        // Stops the previous typing tween so it cannot keep writing into the text after it is
        // cleared.
        DOTween.Kill(dialogContext);
        dialogContext.text = "";
        // Typing runs at ten characters per second, capped at lockTime. A 12-character line takes
        // 1.2 s; a 30-character line would take 3 s but is cut to 1.5 s.
        float lastTime = _text.Length / 10f;
        if (lastTime > lockTime)
        {
            lastTime = lockTime;
        }
        dialogContext.DOText("" + _text, lastTime);
        textContinue.SetActive(false);
        isLock = true;
        textIndex++;
        // The coroutine clears isLock; without it, input would stay blocked for the rest of the
        // scene.
        StartCoroutine(ShowMessageEnd());
    }

    public void ShowSubInfo(int _dId, int _dShowID, int _dActionId = -1, int _dPic = -1)
    {
        // This runs only for lines that have actions, so objects it shows stay as they are until
        // an action on a later line changes them.
        showActionObjs[0].SetActive(false);
        showActionObjs[1].SetActive(false);
        if (_dActionId < 0)
        {
            subItemTip.SetActive(false);
        }
        else if (_dActionId == 1)
        {
            subItemTip.SetActive(true);
        }
        else if (_dActionId == 2)
        {
            if (_dPic >= 0)
            {
                GameObject go = Instantiate(NamePrefab) as GameObject;
                // SetParent keeps the world position by default, so scale and local position are
                // reset afterwards to place the picture exactly on the anchor.
                go.transform.SetParent(namePoses[0].transform);
                go.GetComponent<Image>().SetNativeSize();
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.GetComponent<ShowName>().SetNamePic(_dPic);
            }
        }
        else if (_dActionId == 3)
        {
            if (namePoses[0].transform.childCount > 0)
            {
                // DetachChildren only unparents the name pictures; they stay in the scene as root
                // objects.
                namePoses[0].transform.DetachChildren();
            }
            if (namePoses[1].transform.childCount > 0)
            {
                namePoses[1].transform.DetachChildren();
            }
        }

        // Action 4 uses dPic as an index into showActionObjs. Any other action except 2 and 3,
        // when dPic is not negative, uses it as an index into itemPics for the tip's picBody
        // image.
        if (_dPic >= 0)
        {
            if (_dActionId == 4)
            {
                showActionObjs[_dPic].SetActive(true);
            }
            else if (_dActionId != 2 && _dActionId != 3)
            {
                subItemTip.transform.FindChild("picBody").GetComponent<Image>().sprite = itemPics[_dPic];
            }               
        }
    
    }

    /// <summary>
    /// Shows the choice's text on its object and fills callbacks[_flag]. The dCallback of the
    /// selection is not used here.
    /// </summary>
    public void ShowSelection(int _dId, int _dShowID,int _Sid,string _text,int _flag)
    {
        // A slot beyond selectObjs is ignored, leaving isSelect unchanged.
        if (_Sid >= selectObjs.Length)
        {
            return;
        }
        // All choice buttons share the parent of selectObjs[0], so activating it shows the whole
        // choice panel.
        selectObjs[0].transform.parent.gameObject.SetActive(true);
        selectObjs[_Sid].transform.GetComponentInChildren<Text>().text = _text;
        isSelect = true;
        textContinue.SetActive(false);
        
        if(_flag == 0)
        {
            callbacks[0] = (() =>
            {
                // Both payment outcomes close the panel, restore the continue prompt and advance.
                // Only a successful payment grants the weapon.
                PayCenter.pay(Product.SWORD_MJ, ((result, Productid) =>
                {
                    if (result == PayResult.OK)
                    {
                        Debug.Log("Buy the majin sword!!");
                        selectObjs[0].transform.parent.gameObject.SetActive(false);
                        isSelect = false;
                        textContinue.SetActive(true);
                        Game.GetMJWeapon();
                        // The choice appears on cell 3, after which textIndex is 4. Replacing cell
                        // 4 before NextText therefore changes the reply shown next.
                        dialogCellList[4] = new dialogCell(4, "装备店老板娘", 0, 12, "拿着它去建立更多的战功吧", 0, 0);
                        NextText();
                    }
                    else
                    {
                        Debug.Log("Cancel buy");
                        isSelect = false;
                        selectObjs[0].transform.parent.gameObject.SetActive(false);
                        textContinue.SetActive(true);
                        NextText();
                    }
                }), false);
            });
        }
        else if(_flag == 1)
        {
            callbacks[1] = (() =>
            {
                Debug.Log("Cancel buy");
                isSelect = false;
                selectObjs[0].transform.parent.gameObject.SetActive(false);
                textContinue.SetActive(true);
                NextText();
            });
        }
    }

    public IEnumerator ShowMessageEnd()
    {
        // Waits lockTime plus one frame before unlocking. The prompt stays hidden while a choice
        // is open, because Enter then confirms the choice instead.
        yield return new WaitForSeconds(lockTime);
        yield return 0;
        isLock = false;
        textContinue.SetActive(!isSelect);

    }

    public bool NextText()
    {
        // Once the script is exhausted, this locks input, leaves the scene and returns false;
        // otherwise the method returns true.
        if (textIndex >= maxTextIndex)
        {
            isLock = true;
            GoToBattleScene();
            return false;
        }
        // Reads the cell at textIndex before ShowMessage advances the index, and keeps its dId for
        // the matching below.
        int _pos = dialogCellList[textIndex].dPos;
        int _picId = dialogCellList[textIndex].dPic;
        string _text = dialogCellList[textIndex].dContext;
        string _name = dialogCellList[textIndex].dName;
        int _effect = dialogCellList[textIndex].dEffect;
        int _Id = dialogCellList[textIndex].dId;
        Debug.Log("picID:" + _picId);
        ShowMessage(_pos, _picId, _name, _text, lockTime, _effect);
        // Actions and selections are matched by the cell's dId, not by list position, and every
        // match runs in list order.
        for (int i = 0; i < dialogActionList.Count;i++ )
        {
            if (dialogActionList[i].dShowID == _Id)
            {
                int _dId = dialogActionList[i].dId;
                int _dShowID = dialogActionList[i].dShowID;
                int _dActionId = dialogActionList[i].dActionId;
                int _dPic = dialogActionList[i].dPic;
                ShowSubInfo(_dId,_dShowID, _dActionId,_dPic);
            }
        }

        for (int i = 0; i < dialogSelectionList.Count; i++)
        {
            if (dialogSelectionList[i].dShowID == _Id)
            {
                int _dId = dialogSelectionList[i].dId;
                int _dShowID = dialogSelectionList[i].dShowID;
                int _dSelectID = dialogSelectionList[i].dSelectID;
                string _dSelectText = dialogSelectionList[i].dSelectText;
                int _dFlag = dialogSelectionList[i].dFlag;
                ShowSelection(_dId, _dShowID, _dSelectID, _dSelectText, _dFlag);
            }
        }
        // Runs after every line, even without choices, so selectObjs must have more than
        // selectIndex entries.
        UpdateSelectState();
        return true;
    }

    public void UpdateSelectState()
    {
        // Unselected buttons are shrunk to 0.8 and their animation stopped; the selected one is
        // full size and animated.
        for (int i = 0; i < selectObjs.Length;i++ )
        {
            selectObjs[i].transform.localScale = Vector3.one * 0.8f;
            selectObjs[i].transform.GetComponent<Animator>().enabled = false;
        }
        selectObjs[selectIndex].transform.localScale = Vector3.one;
        selectObjs[selectIndex].transform.GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Returns true when the press was consumed. Enter confirms a choice or advances, Up and Down
    /// move the choice within 0 and 1, and Down also advances when no choice is open.
    /// </summary>
    public bool HandleKey()
    {
        if (isLock)
        {
            return true;
        }
        if (Keyboard.isKeyDownEnter)
        {
            if (isSelect)
            {
                // Runs the handler that ShowSelection stored for this slot; the handler itself
                // closes the panel and advances.
                callbacks[selectIndex] ();
                return true;
            }
            if (NextText())
            {
                return true;
            }
        }
        else if (Keyboard.isKeyDownUp)
        {
            if (isSelect)
            {
                selectIndex--;
                selectIndex = Mathf.Max(selectIndex, 0);
                UpdateSelectState();
                return true;
            }
        }
        else if (Keyboard.isKeyDownDown)
        {
            if (isSelect)
            {
                selectIndex++;
                selectIndex = Mathf.Min(selectIndex, 1);
                UpdateSelectState();
                return true;
            }
            else if (NextText())
            {                
                return true;
            }
        }
        return false;
    }

    void Update()
    {
        // DialogGlobal gets the first chance at input. When it reports the key handled, dialog
        // input is skipped this frame.
        if (DialogGlobal.handleKey())
        {
            return;
        }
        HandleKey();
    }

    private void GoToBattleScene()
    {
        // Branches on the live Game.guideBattle, which Start also copied into sceneID, so each
        // guide step's dialog leads to its own next scene. If no branch matches, no scene is
        // loaded and input stays locked.
        if (Game.guideBattle == 0)
        {
            // Removes these named objects, if present, before loading.
            if (GameObject.Find("cha1_riding") != null)
            {
                Destroy(GameObject.Find("cha1_riding"));
            }
            if (GameObject.Find("scene_trans") != null)
            {
                Destroy(GameObject.Find("scene_trans"));
            }
            TimeControl.SetDelay(0);
            // Advances the guide to step 1 and stores the stage settings under these keys before
            // loading.
            Game.guideBattle = 1;
            Crypto.Save_int_key("n49", 1);
            Crypto.Save_int_key("cur_stage_index", 100);
            Crypto.Save_int_key("cur_stage_kind", 11);
            Crypto.Save_int_key("play_kind", 0);
            // A fresh three-element array, all zeros, is written under n50.
            int[] hero_stat = new int[3];
            PlayerPrefsX.SetIntArray("n50", hero_stat);
            Application.LoadLevel("Loading2");
        }
        else if (Game.guideBattle == 1)
        {
            Application.LoadLevel("Skill");
        }
        else if (Game.guideBattle == 2)
        {
            // Step 2 advances to 3 and is saved to PlayerPrefs right away, so the new step is
            // persisted before the scene changes.
            Game.guideBattle = 3;
            PlayerPrefs.SetInt("guideBattle", Game.guideBattle);
            PlayerPrefs.Save();
            Application.LoadLevel("home_new2");
        }else if (Game.firstFailed == 1)
        {
            Application.LoadLevel("home_new2");
        }else if(Game.haveOpenFightArena == 0)
        {
            Application.LoadLevel("PVP");
        }
    }
}
