/*
 * Runs a slide-in skill panel with four skill slots plus a fifth entry at child 4; each slot child
 * holds a "Skill" image, a count Text and a "Select" marker. Show and Hide slide the panel along
 * local X with DOTween, and can pause or resume the game through Time.timeScale. Two arrays start
 * from the same saved slots: skillIconIndexArray is the saved assignment that DepositedSkill
 * changes, and skillIconArray holds the live slot contents that PlusSkillCount, ReduceSkillCount,
 * MoveSelect and GetSkillIndex use. selectIndex only grows, and a modulo picks the child it points
 * at. Start must run first, because it fills both arrays and the sprite table.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkillPanel : MonoBehaviour
{
    private bool showing;                                                   //是否正在显示
    private int selectIndex;                                                //选择指示器的位置
    private int[] skillIconArray;                                           //技能槽已装的技能,默认赋值-1，意为无技能，
    /// <summary>
    /// Saved skill id per slot, written to "skill_slot" by DepositedSkill; -1 means empty.
    /// </summary>
    private int[] skillIconIndexArray;
    private Tweener tweener;                                                //动效组件
    /// <summary>
    /// Number of sprites loaded; valid skill ids are 0 to 19, and this must match skillSprites'
    /// length.
    /// </summary>
    private readonly int SKILLCOUNTS = 20;

    /// <summary>
    /// Number of skill slots, and also the child index of the fifth, non-skill entry.
    /// </summary>
    private readonly int MAX_USEFULSKILL_SLOT = 4;
    /// <summary>
    /// 装载所有技能的图标。
    /// </summary>
    private Sprite[] skillSprites = new Sprite[20];



    public bool Showing { get { return showing; } }

    public int SelectIndex { get { return selectIndex; } }

    /// <summary>
    /// Reads false before any tween has been started.
    /// </summary>
    public bool IsTweenerPlaying { get { return tweener != null ? tweener.IsPlaying() : false; } }

    void Start()
    {
        // Both arrays read the same saved key; with nothing saved, the four slots start empty (-1).
        this.skillIconIndexArray = PlayerPrefsX.GetIntArray("skill_slot", -1, 4);
        this.skillIconArray = PlayerPrefsX.GetIntArray("skill_slot", -1, 4);
        // Puts the marker on the fifth entry, for which GetSkillIndex returns 5.
        selectIndex = MAX_USEFULSKILL_SLOT;
        Init();
    }
    private void Init()
    {
        for (int i = 0; i < SKILLCOUNTS; i++)
        {
            // Skill id i loads resource "sk_(i+1)", so id 0 uses "sk_1".
            skillSprites[i] = Resources.Load<Sprite>("sk_" + (i + 1));
        }
        for (int i = 0; i < this.MAX_USEFULSKILL_SLOT; i++)
        {
            // Ids outside 0 to 19, including the empty value -1, are skipped and leave the slot's
            // image unchanged.
            if (skillIconIndexArray[i] < this.SKILLCOUNTS&& skillIconIndexArray[i] >=0)
            {
                Transform trans = this.transform.GetChild(i).FindChild("Skill");
                trans.GetComponent<Image>().sprite = this.skillSprites[skillIconIndexArray[i]];
                Text text = trans.GetComponentInChildren<Text>();
                if (text != null)
                {
                    // Each restored skill starts with a count of 1.
                    text.text = "1";
                }
            }
        }
    }

    /// <summary>
    /// 关闭所有技能个数显示(面板播放消失的动效前执行)
    /// </summary>
    public void CloseSkillCount()
    {
        // Without an argument, only active Texts are returned.
        Text[] texts = this.GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示面板
    /// </summary>
    /// <param name="ispause">是否暂停游戏</param>
    public void Show(bool ispause = false)
    {
        showing = true;
        if (ispause)
        {
            // The old marker is turned off before the reset, or two markers would show.
            transform.GetChild(this.selectIndex % (this.MAX_USEFULSKILL_SLOT + 1)).FindChild("Select").gameObject.SetActive(false);
            selectIndex = MAX_USEFULSKILL_SLOT;
            transform.GetChild(this.selectIndex % (this.MAX_USEFULSKILL_SLOT + 1)).FindChild("Select").gameObject.SetActive(true);
        }
        // The pause is set in OnComplete because DOTween tweens run on scaled time by default; a
        // timeScale of 0 set earlier would freeze the slide.
        tweener = transform.DOLocalMoveX(590f, 0.3f).OnComplete(() =>
          {                                                                                                         //完成位移动画后需要执行的函数（暂停游戏）
              if (ispause)
              {
                  Time.timeScale = 0;
              }
          });
    }

    public void Hide(bool resumeGame = false)
    {
        if (resumeGame)
        {
            Time.timeScale = 1f;
            // When resuming, the panel snaps straight to X 710 with no tween, and showing is
            // cleared at once.
            this.transform.localPosition = new Vector3(710f, 90f);
            showing = false;
            return;
        }
        // showing stays true until the slide-out has finished.
        tweener = transform.DOLocalMoveX(710f, 0.3f).OnComplete(() =>
        {
            showing = false;
        });
    }
    /// <summary>
    /// 强制杀死滑动动效
    /// </summary>
    public void ForceHide()
    {
        // Kill without completing skips OnComplete, so that tween's change to showing or timeScale
        // never happens.
        tweener.Kill();
    }

    /// <summary>
    /// 移动选择指示器
    /// </summary>
    /// <param name="isup">是否上滑</param>
    public void MoveSelect(bool isup = true, int usableCount = 4)
    {
        // Stepping up adds usableCount-1, which under the modulo is one step back: with five
        // entries, 4+4=8 and 8%5=3.
        transform.GetChild(this.selectIndex % usableCount).FindChild("Select").gameObject.SetActive(false);
        if (isup)
        {
            selectIndex += usableCount - 1;
            if (usableCount == 5)
            {
                // With five slots the wrap includes the extra slot 4, so the loop skips empty
                // skill slots and always ends on slot 4 or an equipped slot.
                while (selectIndex % 5 != MAX_USEFULSKILL_SLOT && this.skillIconArray[selectIndex % 5] == -1)
                {
                    selectIndex += usableCount - 1;
                }
            }
        }
        else
        {
            // Stepping down adds one, so 4 becomes 5 and 5%5=0 wraps to the first slot.
            selectIndex++;
            if (usableCount == 5) //检测是否有安装技能
            {
                while (selectIndex % 5 != MAX_USEFULSKILL_SLOT && this.skillIconArray[selectIndex % 5] == -1)
                {
                    selectIndex++;
                }
            }
        }

        transform.GetChild(this.selectIndex % usableCount).FindChild("Select").gameObject.SetActive(true);
        //假设最终selectIndex=11；则11%5=1

    }

    /// <summary>
    /// 存入技能槽
    /// </summary>
    public void DepositedSkill(int index)
    {
        // Uses modulo 4 here, so a counter of 4 or 8 selects slot 0.
        transform.GetChild(this.selectIndex % this.MAX_USEFULSKILL_SLOT).FindChild("Skill").GetComponent<Image>().sprite = this.skillSprites[index];
        // Any other slot holding the same id is cleared, so a skill sits in one saved slot at
        // most.
        for (int i = 0; i < this.MAX_USEFULSKILL_SLOT; i++)
        {
            if (this.skillIconIndexArray[i] == index && i != selectIndex % this.MAX_USEFULSKILL_SLOT)
            {
                this.transform.GetChild(i).FindChild("Skill").GetComponent<Image>().sprite = null;
                this.skillIconIndexArray[i] = -1;

            }
        }
        // Only the saved array changes; skillIconArray keeps its contents.
        this.skillIconIndexArray[selectIndex % this.MAX_USEFULSKILL_SLOT] = index;
        print("存储："+skillIconIndexArray.Length);
        // Saved under the key that Start reads.
        PlayerPrefsX.SetIntArray("skill_slot", this.skillIconIndexArray);


    }
    /// <summary>
    /// 获取技能索引
    /// </summary>
    public int GetSkillIndex()
    {
        int index = selectIndex % 5;
        // The fifth entry returns 5, which no skill rank can reach.
        if (index == this.MAX_USEFULSKILL_SLOT) return 5;
        int indexadd = 0;
        for(int i = 0; i < this.MAX_USEFULSKILL_SLOT; i++)
        {
            // Counts the equipped skills with a lower id, giving the selected skill's rank by id:
            // with {7,-1,2,5} and slot 0 selected, ids 2 and 5 count, so the result is 2. An empty
            // selected slot gives 0.
            if(this.skillIconArray[i] >-1&& this.skillIconArray[i]<this.skillIconArray[index])
            {
                indexadd++;
            }
        }
        return indexadd;

    }
    /// <summary>
    /// 减少技能计数
    /// </summary>
    public void ReduceSkillCount()
    {
        int index = selectIndex % 5;
        Text text = transform.GetChild(index).GetComponentInChildren<Text>();
        // An empty count means nothing is left to use, and nothing changes.
        if (text.text != string.Empty)
        {
            int count = int.Parse(text.text);
            count -= 1;
            if (count <= 0)
            {
                // At zero the slot is freed in skillIconArray so CanPlusSKill can reuse it, and
                // the image is the Text's parent.
                text.text = string.Empty;
                this.skillIconArray[index] = -1;
                text.transform.parent.GetComponent<Image>().sprite = null;
            }
            else
            {
                text.text = count.ToString();
            }

        }
    }

    /// <summary>
    /// 增加技能个数
    /// </summary>
    /// <param name="skillindex">触发的技能序号</param>
    public void PlusSkillCount(int skillindex)
    {
        int index = -1;                                                                                             //技能槽指向，赋默认值-1，意为无可装载技能
        //寻找合适的技能槽
        bool plusFlag = CanPlusSKill(skillindex, out index);

        if (plusFlag)                                                                                               //该技能可以装载
        {
            Image img = transform.GetChild(index).FindChild("Skill").GetComponent<Image>();
            // A slot that already shows the skill keeps its sprite.
            if (img.sprite == null)                                                                                 //技能未被装载
            {
                img.sprite = this.skillSprites[skillindex];

            }
            Text text = img.GetComponentInChildren<Text>();

            // An empty count means this is the first pickup of the skill in this slot.
            if (text.text == string.Empty)
            {
                text.text = "1";
            }
            else
            {
                int count = int.Parse(text.text);
                count++;
                text.text = count.ToString();
            }

            // Recording the id lets later pickups of the same skill stack here.
            this.skillIconArray[index] = skillindex;
        }
    }

    /// <summary>
    /// 判断是否能放入某一技能
    /// </summary>
    /// <param name="skillindex">技能的序号</param>
    /// <param name="index">若能放入该技能，则赋值该技能对应的技能槽位置。若不放入该技能，则其为-1。</param>
    private bool CanPlusSKill(int skillindex, out int index)
    {
        index = -1;                                                                             //技能槽指向，赋默认值-1，意为无可装载技能
        //寻找合适的技能槽
        for (int i = 0; i < this.MAX_USEFULSKILL_SLOT; i++)
        {
            // A later empty slot overwrites an earlier one, so with {-1,3,-1,-1} a new skill 5
            // gets slot 3.
            if (this.skillIconArray[i] == -1)                                                   //该位置空，优先赋值
            {
                index = i;
            }
            else if (this.skillIconArray[i] == skillindex)                                        //技能已被放入
            {
                index = i;//修正下index的位置。
                // A matching slot returns at once, even if an empty slot came before it: for the
                // same array, skill 3 gets slot 1.
                return true;
            }
        }
        if (index != -1) return true;                                                           //检验出某位置可放，返回true
        return false;                                                                           //否则，返回false

    }



}
