using UnityEngine;
[System.Serializable]
public class BendingSegment
{
	/// <summary>
	/// Scales how far the segment bends toward the target direction.
	/// </summary>
	public float bendingMultiplier = 0.6f;
	public Transform firstTransform;
	public Transform lastTransform;
	// If the difference between the two directions is larger than this angle, no rotation will be performed
	public float maxAngleDifference = 30;
	// Rotations will never exceed this angle
	public float maxBendingAngle = 80;
	// Contains the magnitude and direction from dirUp
	internal float angleH;
	internal float angleV;
	internal Vector3 dirUp;
	// If the bending can't reach the reference direction it will start rotating up
	public float responsiveness = 5;
	// Used to reset the transforms
	internal Vector3 referenceLookDir;
	internal Vector3 referenceUpDir;
	/// <summary>
	/// chainLength and origRotations are kept together so the original rotations can be restored
	/// for every joint in the chain.
	/// </summary>
	internal int chainLength;
	internal Quaternion[] origRotations;
	public float thresholdAngleDifference;
}
