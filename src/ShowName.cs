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
		// The Animator runs only with fade on, so with fade off the new name shows without animation.
		GetComponent<Animator>().enabled = _fade;
	}
}
