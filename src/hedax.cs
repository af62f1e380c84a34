using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The head icon's coin, jade and level.
/// </summary>
public class hedax : MonoBehaviour {
	public Text coinText;
	public Text jadeText;
	public Text levelText;

	void Start(){
		UpdateInfo();
	}

	public void UpdateInfo(){
		coinText.text = "" + Game.GameCoin;
		jadeText.text = "" + Game.GameJade;
		levelText.text = "" + Game.CharaLevel;
	}
}
