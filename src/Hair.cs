using UnityEngine;

public class Hair : MonoBehaviour 
{
	private int chamovestat;
	void Start () {
		GetComponent<TrailRenderer>().enabled = true;
	}

	// Update is called once per frame
	void Update () 
	{
		// The Cha_Control component is looked up on the root object every frame.
		chamovestat = transform.root.GetComponent<Cha_Control>().chamovestat;
		// The trail only shows while chamovestat is 2 or more.
		if(chamovestat < 2){
			GetComponent<TrailRenderer>().enabled = false;
		}else{
			GetComponent<TrailRenderer>().enabled = true;
		}
	}
}
