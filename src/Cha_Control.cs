using UnityEngine;

/// <summary>
/// The character's movement state, on its root object.
/// </summary>
public class Cha_Control : MonoBehaviour {
	public int chamovestat;
}
