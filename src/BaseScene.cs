using UnityEngine;

/// <summary>
/// The base of the screens: the new-save defaults are written when it wakes.
/// </summary>
public class BaseScene : MonoBehaviour {
	void Awake(){
		Game.InitSaveDefaults();
	}

	public void changeScene(string name){
		Application.LoadLevel(name);
	}
}
