using UnityEngine;

/// <summary>
/// The forge's texts, by language and id; row 1 is Chinese. 71 + row names the weapon of that
/// row, 120 is the attack range, and 121 + special names a weapon's special.
/// </summary>
public class Language_Costume : MonoBehaviour {
	public string[,] txt_cos = Build();

	static string[,] Build(){
		string[,] t = new string[2, 128];
		Language.Fill(t, 71, "魔神大剑", "琵琶龙珍剑", "黑作大刀", "七指刀", "极云剑", "越王九天剑", "死印剑", "太祖天剑", "前轮魔刀", "明王剑");
		t[1, 120] = "近身攻击";
		Language.Fill(t, 121, "无", "暴击率提升", "攻击吸血", "攻击速度提升", "无视防御", "击晕敌人", "火焰灼烧");
		return t;
	}
}
