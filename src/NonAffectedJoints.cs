using UnityEngine;
[System.Serializable]
public class NonAffectedJoints
{
	/// <summary>
	/// A joint listed here, with effect scaling how much bending still reaches it.
	/// </summary>
	public Transform joint;
	public float effect;
}
