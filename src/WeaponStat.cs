using UnityEngine;

/// <summary>
/// A weapon's stats, decoded from its packed seed.
/// </summary>
public class WeaponStat : MonoBehaviour {
	public int weapon_meshkind;
	public int weapon_kind;
	public int weapon_grade;
	public int weapon_name;
	public int weapon_maxatk;
	public int weapon_minatk;
	public float weapon_spd;
	public int weapon_special;
	public int weapon_special_txt;
	public int weapon_upgradeATK;

	/// <summary>
	/// From the last digits: two for the mesh, one each for the kind, grade and special, two for
	/// the speed × 100, and the rest is the attack. For example, 730604016 gives mesh 16, kind 0,
	/// grade 4, special 0, speed 0.06 and attack 73.
	/// </summary>
	public void SetStat(int _seed){
		weapon_meshkind = _seed % 100;
		_seed /= 100;
		weapon_kind = _seed % 10;
		_seed /= 10;
		weapon_grade = _seed % 10;
		_seed /= 10;
		weapon_special = _seed % 10;
		_seed /= 10;
		weapon_spd = (_seed % 100) * 0.01f;
		_seed /= 100;
		weapon_maxatk = _seed;
		weapon_minatk = _seed * 4 / 5;
		weapon_upgradeATK = _seed / 10;
		weapon_name = weapon_meshkind;
		weapon_special_txt = 121 + weapon_special;
	}
}
