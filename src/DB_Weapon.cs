using UnityEngine;

public class weaponitem {
	public int _jadecost;

	public weaponitem(int jadecost){
		_jadecost = jadecost;
	}
}

/// <summary>
/// The weapons' table. Only the jade costs of the level gifts' weapons, 16 to 25, are held.
/// </summary>
public class DB_Weapon : MonoBehaviour {
	public weaponitem[] wi = Build();

	static weaponitem[] Build(){
		int[] giftCosts = { 36, 45, 60, 80, 120, 280, 420, 620, 960, 1399 };
		weaponitem[] items = new weaponitem[26];
		for(int i = 0; i < items.Length; i++)
			items[i] = new weaponitem(i < 16 ? 0 : giftCosts[i - 16]);
		return items;
	}
}
