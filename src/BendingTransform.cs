/*
 * Serializable data holders that Unity can show and save in the inspector. BendingSegment pairs a
 * first and last transform with public tuning limits for angles and responsiveness, plus internal
 * per-chain state (current angles, reference directions, chain length, original rotations).
 * NonAffectedJoints pairs a joint with a weight.
 */
using UnityEngine;

[System.Serializable]
public class BendingSegment
{
	public Transform     firstTransform;
	public Transform     lastTransform;
	public float         bendingMultiplier     = 0.6f;
	public float         maxAngleDifference    = 30f;
	public float         maxBendingAngle       = 80f;
	public float         thresholdAngleDifference = 0.0f;
	public float         responsiveness        = 5f;
	
	// Stored values. Not using properties to avoid confusing the user.
	internal float       angleH                = 0.0f;
	internal float       angleV                = 0.0f;
	internal Vector3     dirUp                 = Vector3.zero;
	internal Vector3     referenceLookDir      = Vector3.zero;
	internal Vector3     referenceUpDir        = Vector3.zero;
	
	internal int         chainLength           = 0;
	internal Quaternion[] origRotations        = null;
}

[System.Serializable]
public class NonAffectedJoints{
	public Transform joint;
	public float effect;
}
