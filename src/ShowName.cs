using UnityEngine;
using UnityEngine.UI;

public class ShowName : MonoBehaviour {

	public Sprite[] nameSprites;
	
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<Image> ().SetNativeSize ();
	}
	
	public void SetNamePic(int _picId, bool _fade = true){
		// Ids at or beyond the sprite count are ignored, leaving the current sprite.
		if (_picId >= nameSprites.Length)
						return;
		gameObject.GetComponent<Image> ().sprite = nameSprites [_picId];
		gameObject.GetComponent<Image> ().SetNativeSize ();
		// When fade is false, the Animator is disabled so the new name shows without animation.
		if (!_fade) {
			GetComponent<Animator>().enabled = false;
		}
	}
}
