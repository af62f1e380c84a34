/*
 * Holds a fixed table of purchasable items and looks entries up by enum, item ID string or
 * EXItemID. When nothing matches, each lookup returns the first entry, the NONE placeholder. It
 * also picks the price unit label and maps products to the ID strings used on one payment channel.
 * All members are static, and the table is built when the class is first used.
 */
using UnityEngine;

public class ProductConfig
{
	public ProductConfig()
	{
	}

    /// <summary>
    /// The ACCE entries read their names from Language.intxt while this static initializer runs, so
    /// that table must be filled before ProductConfig is first touched. Entry 0 must stay the NONE
    /// placeholder, since every lookup falls back to index 0. The item ID strings here are all
    /// distinct.
    /// </summary>
    public static ProductItem[] productItems_pack = new ProductItem[]{
        new ProductItem(Product.NONE, 0, 1, "999", "-1", "空", 0),

        new ProductItem(Product.GIFT,   10, 0, "1001", "-1", "礼包", 0),
        new ProductItem(Product.BOX, 10, 1, "1002", "-1", "随机宝箱", 0),
        new ProductItem(Product.REBORN,   10, 1, "1003", "-1", "复活", 0),

        new ProductItem(Product.COIN_1,   10, 0, "1004", "-1", "1000金币", 0),
        new ProductItem(Product.COIN_2,   20, 0, "1005", "-1", "2200金币", 0),
        new ProductItem(Product.COIN_3,   50, 0, "1006", "-1", "6000金币", 0),
        new ProductItem(Product.COIN_4,   100,0, "1007", "-1", "10000金币", 0),

        new ProductItem(Product.ACCE_0,   10, 1, "1020", "-1", Language.intxt[1,331], 0),
        new ProductItem(Product.ACCE_1,   10, 1, "1021", "-1", Language.intxt[1,332], 0),
        new ProductItem(Product.ACCE_2,    8, 1, "1022", "-1", Language.intxt[1,333], 0),
        new ProductItem(Product.ACCE_3,    8, 1, "1023", "-1",Language.intxt[1,334], 0),
        new ProductItem(Product.ACCE_4,   10, 1, "1024", "-1",Language.intxt[1,335], 0),
        new ProductItem(Product.ACCE_5,   10, 1, "1025", "-1",Language.intxt[1,336], 0),

        new ProductItem(Product.JADE_0,   10, 1, "1010", "-1", "20个勾玉", 0),
        new ProductItem(Product.JADE_1,   20, 1, "1011", "-1", "45个勾玉", 0),
        new ProductItem(Product.JADE_2,   30, 1, "1012", "-1", "70个勾玉", 0),
        new ProductItem(Product.JADE_3,   50, 1, "1013", "-1", "120个勾玉", 0),
        new ProductItem(Product.JADE_4,  100, 1, "1014", "-1", "250个勾玉", 0),
        new ProductItem(Product.JADE_5,  500, 1, "1015", "-1", "1250个勾玉", 0),
        new ProductItem(Product.JADE_6, 1000, 1, "1016", "-1", "2800个勾玉", 0),

        new ProductItem (Product.SWORD_MJ, 15, 1, "1100", "-1", "魔神大剑", 0),
        new ProductItem(Product.GIFT_NEW_0,15, 1, "1101", "-1", "新手礼包1", 0),
        new ProductItem(Product.GIFT_NEW_1,20, 1, "1102", "-1", "新手礼包2", 0),
        new ProductItem(Product.GIFT_NEW_2,50, 1, "1103", "-1", "新手礼包3", 0),

        new ProductItem(Product.GIFT_LV_0, 30, 1, "1110", "-1","等级礼包1", 0),
        new ProductItem(Product.GIFT_LV_1, 35, 1, "1111", "-1","等级礼包2", 0),
        new ProductItem(Product.GIFT_LV_2, 50, 1, "1112", "-1", "等级礼包3", 0),
        new ProductItem(Product.GIFT_LV_3, 60, 1, "1113", "-1","等级礼包4", 0),
        new ProductItem(Product.GIFT_LV_4, 80, 1, "1114", "-1", "等级礼包5", 0),
        new ProductItem(Product.GIFT_LV_5, 200, 1, "1115", "-1", "等级礼包6", 0),
        new ProductItem(Product.GIFT_LV_6, 350, 1, "1116", "-1","等级礼包7", 0),
        new ProductItem(Product.GIFT_LV_7, 666, 1, "1117", "-1","等级礼包8", 0),
        new ProductItem(Product.GIFT_LV_8, 999, 1, "1118", "-1","等级礼包9", 0),
        new ProductItem(Product.GIFT_LV_9, 1888,1, "1119", "-1", "等级礼包10", 0),


        new ProductItem(Product.GIFT_DL_0, 9, 1, "1130", "-1","每日礼包1", 0),
        new ProductItem(Product.GIFT_DL_1, 16, 1, "1131", "-1","每日礼包2", 0),
        new ProductItem(Product.GIFT_DL_2, 21, 1, "1132", "-1","每日礼包3", 0),

        new ProductItem(Product.SLAT_SKILL, 30, 1, "1140", "-1", "必杀技4次", 0)

	};

	public static void InitChannelPrice ()
	{
		if (!Game.isTjunicom)
						return;
	}



	/// <summary>
	/// Linear scan that returns the first entry whose productID matches. An unknown product yields
	/// the NONE entry rather than null, so a miss shows up as Product.NONE.
	/// </summary>
	public static ProductItem getProductItem(Product _pid)
	{
		foreach (ProductItem item in productItems_pack) {
			if(item.productID == _pid)
			{
				return item;
			}
		}
        return productItems_pack[0];
	}
	
	/// <summary>
	/// Same scan and fallback, matched on the itemID string with ordinary string equality.
	/// </summary>
	public static ProductItem getProductItem(string _itemID)
	{
		foreach (ProductItem item in productItems_pack) {
			if(item.itemID == _itemID)
			{
				return item;
			}
		}
		return productItems_pack[0];
	}
	
	/// <summary>
	/// Same scan and fallback, matched on EXItemID.
	/// </summary>
	public static ProductItem getProductItemBySBYid(string _exitemID)
	{
		foreach (ProductItem item in productItems_pack) {
			if (item.EXItemID == _exitemID)
            {
                return item;
			}
		}
        return productItems_pack[0];
	}



	/// <summary>
	/// Chooses between the two unit labels solely by Game.isShiboyun.
	/// </summary>
	public static string getPriceUnit()
	{
		if (Game.isShiboyun) {
			return "云币";
		} else {
			return "元";

		}
	}

    /// <summary>
    /// Returns the channel ID string for the JADE items, SWORD_MJ, the GIFT_NEW, GIFT_LV and
    /// GIFT_DL items, and SLAT_SKILL. NONE, GIFT, BOX, REBORN and the COIN and ACCE items fall to
    /// default and yield null, so callers must handle null.
    /// </summary>
    public static string getShiboyunProductID(Product product)
    {
        string productId = null;

        switch (product)
        {
            case Product.JADE_0:
                productId = "PDKZSG17032716";
                break;
            case Product.JADE_1:
                productId = "PDKZSG17032717";
                break;
            case Product.JADE_2:
                productId = "PDKZSG17032718";
                break;
            case Product.JADE_3:
                productId = "PDKZSG17032719";
                break;
            case Product.JADE_4:
                productId = "PDKZSG17032720";
                break;
            case Product.JADE_5:
                productId = "PDKZSG17032721";
                break;
            case Product.JADE_6:
                productId = "PDKZSG17032722";
                break;

            case Product.SWORD_MJ:
                productId = "PDKZSG17032724";
                break;

            case Product.GIFT_NEW_0://新手礼包1  
                productId = "PDKZSG17032701";
                break;

            case Product.GIFT_NEW_1://新手礼包2  
                productId = "PDKZSG17032702";
                break;

            case Product.GIFT_NEW_2://新手礼包3
                productId = "PDKZSG17032703";
                break;


            case Product.GIFT_LV_0://等级礼包1
                productId = "PDKZSG17032704";
                break;

            case Product.GIFT_LV_1://等级礼包2
                productId = "PDKZSG17032705";
                break;

            case Product.GIFT_LV_2://等级礼包3
                productId = "PDKZSG17032706";
                break;

            case Product.GIFT_LV_3://等级礼包4
                productId = "PDKZSG17032707";
                break;

            case Product.GIFT_LV_4://等级礼包5
                productId = "PDKZSG17032708";
                break;

            case Product.GIFT_LV_5://等级礼包6
                productId = "PDKZSG17032709";
                break;

            case Product.GIFT_LV_6://等级礼包7
                productId = "PDKZSG17032710";
                break;

            case Product.GIFT_LV_7://等级礼包8
                productId = "PDKZSG17032711";
                break;

            case Product.GIFT_LV_8://等级礼包9
                productId = "PDKZSG17032712";
                break;

            case Product.GIFT_LV_9://等级礼包10
                productId = "PDKZSG17032713";
                break;


            // GIFT_DL_0 gets no ID here, so it returns null like the default case.
            case Product.GIFT_DL_0://每日礼包1
                break;

            case Product.GIFT_DL_1://每日礼包2
                productId = "PDKZSG17032714";
                break;

            case Product.GIFT_DL_2://每日礼包3
                productId = "PDKZSG17032715";
                break;


            case Product.SLAT_SKILL:
                productId = "PDKZSG17032723";
                break;

            default:
                break;
        }
        return productId;
    }
}
