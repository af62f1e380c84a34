/// <summary>
/// The game's texts, by language and id; row 1 is Chinese. Only the ids that the scripts read are
/// held.
/// </summary>
public class Language {
	public static string[,] intxt = Build();

	static string[,] Build(){
		string[,] t = new string[2, 337];
		// Training: the stats' values, descriptions and names (247 + item id).
		t[1, 143] = "命中率";
		t[1, 145] = "生命值";
		t[1, 146] = "回避率";
		t[1, 147] = "耐久力";
		t[1, 148] = "暴击率";
		t[1, 154] = "幸运值";
		t[1, 161] = "提高获得道具的几率";
		t[1, 162] = "减少受到的伤害";
		t[1, 163] = "提高攻击命中敌人的几率";
		t[1, 165] = "提高躲开敌人攻击的几率";
		t[1, 167] = "提高攻击造成暴击的几率";
		t[1, 170] = "提高生命的上限";
		Fill(t, 247, "命中", "幸运", "耐久力", "暴击", "回避", "生命");
		// The shop's accessories.
		Fill(t, 331, "护身符", "玉佩", "戒指", "手镯", "项链", "香囊");
		return t;
	}

	/// <summary>
	/// Puts the Chinese texts (row 1) at consecutive ids from first.
	/// </summary>
	public static void Fill(string[,] table, int first, params string[] texts){
		for(int i = 0; i < texts.Length; i++)
			table[1, first + i] = texts[i];
	}
}
