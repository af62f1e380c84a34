using UnityEngine;

public class equipitem {
	public int _capacity;
	public int _price;
}

/// <summary>
/// Training's table, [stat, grade]: grade 0 is untrained, and each grade adds to the stat and
/// costs more coin. The stats are 命中, 耐久力, 暴击, 回避, 幸运 and 生命.
/// </summary>
public class DB_EquipItem : MonoBehaviour {
	public equipitem[,] ei = Build();

	static equipitem[,] Build(){
		int[] capacityStep = { 2, 3, 1, 1, 2, 50 };
		equipitem[,] items = new equipitem[6, 11];
		for(int s = 0; s < 6; s++){
			for(int g = 0; g < 11; g++){
				items[s, g] = new equipitem();
				items[s, g]._capacity = capacityStep[s] * g;
				items[s, g]._price = 200 * g * g;
			}
		}
		return items;
	}
}
