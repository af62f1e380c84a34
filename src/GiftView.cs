/*
 * Fills a gift panel. SetGifts shows one to three item slots, each with an icon from the MainScene
 * component on the object named Canvas and a name from nameTable, then a price line. Each item
 * type is cast to int and used as the index into both arrays. HideAllGiftIcons resets the panel at
 * the start of SetGifts, and SetSubInfoText and SetDiscountImage adjust it afterwards.
 * SetDiscountImage relies on the MainScene lookup stored by an earlier SetGifts call.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftView : MonoBehaviour
{
	
	public GameObject[] plusIconObjs;
	public GameObject[] giftItemsIconObjs;
	public GameObject[] itemContextObjs;
	/// <summary>
	/// A pair toggled as opposites: HideAllGiftIcons shows [0] and hides [1], and SetSubInfoText
	/// does the reverse.
	/// </summary>
	public GameObject[] buttonImages = new GameObject[2]; 
	public Text priceText;
	public Text subInfoText;
	public Image discountImage;
	/// <summary>
	/// Set only by SetGifts; SetDiscountImage reads it.
	/// </summary>
	private GameObject mainSceneObj;
    /// <summary>
    /// Display names indexed by the int value of itemsType, so their order must match that enum and
    /// MainScene.giftIconSprites.
    /// </summary>
    string[] nameTable = { "勾玉", "金币", "强化石", "水龙周瑜", "魔神大剑", "琵琶龙珍剑", "黑作大刀", "七指刀", "极云剑", "越王九天剑", "死印剑", "太祖天剑", "前轮魔刀", "明王剑",
							"兵甲", "道袍", "长衫", "官服","夜叉衣","礼服","鱼服","海盗服","龙袍","疑问之服"};

	public void SetGifts( int _num , itemsType[] _itemTypes, int[] _itemNums, int _price=-1, int _discount = -1)
	{
		// If no Canvas exists, the method returns before resetting, leaving the previous panel
		// unchanged.
		mainSceneObj = GameObject.Find ("Canvas");
		if (mainSceneObj==null) 
		{
			return;
        }
		HideAllGiftIcons();
        // Only counts 1, 2 and 3 are drawn; any other _num leaves every slot hidden. _itemTypes
        // and _itemNums need at least _num entries.
        if (_num == 1)
        {
            giftItemsIconObjs[0].SetActive(true);
            int itemIndex = (int)_itemTypes[0];
            itemContextObjs[0].transform.FindChild("ui_context").GetComponent<Image>().sprite = mainSceneObj.GetComponent<MainScene>().giftIconSprites[itemIndex];
            itemContextObjs[0].transform.FindChild("ui_context").GetComponent<Image>().SetNativeSize();

            string _name = nameTable[itemIndex];
            itemContextObjs[0].transform.FindChild("Text").GetComponent<Text>().text = _name +"x"+ _itemNums[0];
		}
		else if(_num == 2)
		{
			giftItemsIconObjs[0].SetActive(true);
			giftItemsIconObjs[1].SetActive(true);
            int itemIndex0 = (int)_itemTypes[0];
			itemContextObjs[0].transform.FindChild("ui_context").GetComponent<Image>().sprite = mainSceneObj.GetComponent<MainScene>().giftIconSprites[itemIndex0];
            int itemIndex1 = (int)_itemTypes[1];
			itemContextObjs[1].transform.FindChild("ui_context").GetComponent<Image>().sprite = mainSceneObj.GetComponent<MainScene>().giftIconSprites[itemIndex1];
			// With two items, the single plus icon in slot 2 is used; three items use plus icons 0
			// and 1 between the slots.
			plusIconObjs[2].SetActive(true);
            itemContextObjs[0].transform.FindChild("ui_context").GetComponent<Image>().SetNativeSize();
            itemContextObjs[1].transform.FindChild("ui_context").GetComponent<Image>().SetNativeSize();

            string _name0 = nameTable[itemIndex0];
            // The two-item layout shows names without counts, unlike the one- and three-item
            // layouts.
            itemContextObjs[0].transform.FindChild("Text").GetComponent<Text>().text = _name0;

            string _name1 = nameTable[itemIndex1];
            itemContextObjs[1].transform.FindChild("Text").GetComponent<Text>().text = _name1;
		}
		else if(_num == 3)
		{
            giftItemsIconObjs[0].SetActive(true);
			giftItemsIconObjs[1].SetActive(true);
			giftItemsIconObjs[2].SetActive(true);
            int itemIndex0 = (int)_itemTypes[0];
            itemContextObjs[0].transform.FindChild("ui_context").GetComponent<Image>().sprite = mainSceneObj.GetComponent<MainScene>().giftIconSprites[itemIndex0];
            int itemIndex1 = (int)_itemTypes[1];
            itemContextObjs[1].transform.FindChild("ui_context").GetComponent<Image>().sprite = mainSceneObj.GetComponent<MainScene>().giftIconSprites[itemIndex1];
            int itemIndex2 = (int)_itemTypes[2];
            itemContextObjs[2].transform.FindChild("ui_context").GetComponent<Image>().sprite = mainSceneObj.GetComponent<MainScene>().giftIconSprites[itemIndex2];
			plusIconObjs[0].SetActive(true);
			plusIconObjs[1].SetActive(true);
            itemContextObjs[0].transform.FindChild("ui_context").GetComponent<Image>().SetNativeSize();
            itemContextObjs[1].transform.FindChild("ui_context").GetComponent<Image>().SetNativeSize();
            itemContextObjs[2].transform.FindChild("ui_context").GetComponent<Image>().SetNativeSize();

            string _name0 = nameTable[itemIndex0];
            itemContextObjs[0].transform.FindChild("Text").GetComponent<Text>().text = _name0 + "x" + _itemNums[0];

            string _name1 = nameTable[itemIndex1];
            itemContextObjs[1].transform.FindChild("Text").GetComponent<Text>().text = _name1 + "x" + _itemNums[1];

            string _name2 = nameTable[itemIndex2];
            itemContextObjs[2].transform.FindChild("Text").GetComponent<Text>().text = _name2 + "x" + _itemNums[2];
		}
		Debug.Log("_discount:" + _discount);
		// A price of -1 leaves priceText untouched, and HideAllGiftIcons does not hide it.
		if(_price != -1 )
		{
			priceText.gameObject.SetActive(true);
            string priceString = string.Empty;
            if (Game.isShiboyun)
            {
                // When Game.isShiboyun is set, the number is followed by two zeros and a different
                // unit text, so a _price of 6 reads as 600.
                priceString = "折扣价：" + _price + "00云币";
            }
            else
            {
                priceString = "折扣价：" + _price + "元";
            }
			// _discount is shown as the original price. With _price 6 and _discount 12, the line
			// shows 6 as the discounted price and 12 as the original.
			if(_discount != -1 )
			{
                if (Game.isShiboyun)
                {
                    priceString = "折扣价：" + _price + "00云币  " + "原价：" + _discount + "00云币";
                }
                else
                {
                    priceString = "折扣价：" + _price + "元  " + "原价：" + _discount + "元";
                }
			}
			priceText.text = priceString;
		}
	}

	public void HideAllGiftIcons()
	{
		// Null checks let a panel omit the info text, the discount image or the button pair.
		if(subInfoText != null)
		{
			subInfoText.gameObject.SetActive(false);
		}
		if(discountImage != null)
		{
			discountImage.gameObject.SetActive(false);
		}
		for(int i = 0; i < giftItemsIconObjs.Length; i++)
		{
			if(giftItemsIconObjs[i] != null)
			{
				giftItemsIconObjs[i].SetActive(false);
			}
		}
		for(int i = 0; i < plusIconObjs.Length; i++)
		{
			if(plusIconObjs[i] != null)
			{
				plusIconObjs[i].SetActive(false);
			}
		}
		// Only buttonImages[0] is checked, so when it is set buttonImages[1] must be set too.
		if(buttonImages[0] != null)
		{
			buttonImages[0].SetActive(true);
			buttonImages[1].SetActive(false);
		}
	}

	public void SetSubInfoText(string _infoText)
	{
		if(subInfoText != null)
		{
			subInfoText.gameObject.SetActive(true);
			subInfoText.text = _infoText;
		}
		// priceText is not null-checked here, unlike subInfoText.
		priceText.gameObject.SetActive(false);
		if (buttonImages [0] != null) 
		{
			buttonImages [0].SetActive (false);
			buttonImages [1].SetActive (true);
		}
	}

	public void SetDiscountImage(int _discountIndex)
	{
		// Valid indices are 0 to 5; anything else is logged and ignored.
		if(_discountIndex>5 || _discountIndex<0)
		{
			Debug.Log("_discountIndex error: "+_discountIndex);
			return;
		}
		if(discountImage != null)
		{
			discountImage.gameObject.SetActive(true);
			// mainSceneObj must already be set by SetGifts, since it is assigned nowhere else.
			discountImage.sprite = mainSceneObj.GetComponent<MainScene>().discountSprites[_discountIndex];
			discountImage.SetNativeSize ();
		}
	}
}
