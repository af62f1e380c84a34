/// <summary>
/// The shop's products, in the order of ProductConfig.productItems_pack.
/// </summary>
public enum Product {
	/// <summary>
	/// Values are positions, NONE 0 and GIFT 1, so inserting a product shifts every later index.
	/// </summary>
	NONE, GIFT, BOX, REBORN,
	COIN_1, COIN_2, COIN_3, COIN_4,
	ACCE_0, ACCE_1, ACCE_2, ACCE_3, ACCE_4, ACCE_5,
	JADE_0, JADE_1, JADE_2, JADE_3, JADE_4, JADE_5, JADE_6,
	SWORD_MJ,
	GIFT_NEW_0, GIFT_NEW_1, GIFT_NEW_2,
	/// <summary>
	/// Ten level gifts, GIFT_LV_0 to GIFT_LV_9.
	/// </summary>
	GIFT_LV_0, GIFT_LV_1, GIFT_LV_2, GIFT_LV_3, GIFT_LV_4, GIFT_LV_5, GIFT_LV_6, GIFT_LV_7, GIFT_LV_8, GIFT_LV_9,
	GIFT_DL_0, GIFT_DL_1, GIFT_DL_2,
	SLAT_SKILL
}

/// <summary>
/// The gift items, in the order of GiftView.nameTable, which the value indexes.
/// </summary>
public enum itemsType {
	/// <summary>
	/// JADE is 0, WEAPON_0 is 4 and COSTUME_0 is 14; each value indexes GiftView.nameTable.
	/// </summary>
	JADE, COIN, GEM, SKILL_0,
	WEAPON_0, WEAPON_1, WEAPON_2, WEAPON_3, WEAPON_4, WEAPON_5, WEAPON_6, WEAPON_7, WEAPON_8, WEAPON_9,
	COSTUME_0, COSTUME_1, COSTUME_2, COSTUME_3, COSTUME_4, COSTUME_5, COSTUME_6, COSTUME_7, COSTUME_8, COSTUME_9
}

public enum PayResult {
	OK,
	FAILED
}

public class ProductItem {
	public Product productID;
	public int price;
	public int type;
	public string itemID;
	public string EXItemID;
	public string name;
	public int flag;

	/// <summary>
	/// Copies each argument, in order, to the field of the same name.
	/// </summary>
	public ProductItem(Product productID, int price, int type, string itemID, string EXItemID, string name, int flag){
		this.productID = productID;
		this.price = price;
		this.type = type;
		this.itemID = itemID;
		this.EXItemID = EXItemID;
		this.name = name;
		this.flag = flag;
	}
}
