using UnityEngine;
using System.Collections.Generic;

// Turns a character's head (and spine) toward target after the animation has posed it. Each segment bends its bones,
// firstTransform down to lastTransform, sharing the turn among them: the turn starts past thresholdAngleDifference,
// is bendingMultiplier of the angle yet never lags more than maxAngleDifference behind it, and stops at
// maxBendingAngle; it eases in at responsiveness and is scaled by effect. isLookToOrigin eases back to the pose.
public class HeadLookController : MonoBehaviour
{
	public List<BendingSegment> segments = new List<BendingSegment>();
	public float effect = 1f;
	public Vector3 target;
	public bool isLookToOrigin;
	private Dictionary<BendingSegment, Transform[]> chains = new Dictionary<BendingSegment, Transform[]>();
	private Dictionary<BendingSegment, Quaternion[]> written = new Dictionary<BendingSegment, Quaternion[]>();

	void LateUpdate()
	{
		List<BendingSegment> order = new List<BendingSegment>();
		foreach (BendingSegment s in segments)
		{
			if (s.firstTransform != null && s.lastTransform != null && (chains.ContainsKey(s) || SetUpChain(s)))
			{
				TakePose(s);
				order.Add(s);
			}
		}
		// Parents bend first, so a head on a bent spine turns only what is left.
		order.Sort((a, b) => Depth(a.firstTransform).CompareTo(Depth(b.firstTransform)));
		foreach (BendingSegment s in order)
		{
			Bend(s);
		}
	}

	// Done once per segment: the chain of bones, and the character's facing kept in the space of the chain's parent.
	bool SetUpChain(BendingSegment s)
	{
		List<Transform> chain = new List<Transform>();
		for (Transform t = s.lastTransform; t != s.firstTransform; t = t.parent)
		{
			if (t == null)
				return false;
			chain.Insert(0, t);
		}
		chain.Insert(0, s.firstTransform);
		chains[s] = chain.ToArray();
		s.chainLength = chain.Count;
		s.origRotations = new Quaternion[chain.Count];
		Quaternion toParent = Quaternion.Inverse(ParentRotation(s));
		s.referenceLookDir = toParent * transform.forward;
		s.referenceUpDir = toParent * transform.up;
		return true;
	}

	// Keeps the animated pose: bones the animation has posed again are recorded, bones still as this wrote them last
	// frame go back to the recorded pose.
	void TakePose(BendingSegment s)
	{
		Transform[] chain = chains[s];
		Quaternion[] last;
		written.TryGetValue(s, out last);
		for (int i = 0; i < chain.Length; i++)
		{
			if (last == null || chain[i].localRotation != last[i])
				s.origRotations[i] = chain[i].localRotation;
			else
				chain[i].localRotation = s.origRotations[i];
		}
	}

	void Bend(BendingSegment s)
	{
		Quaternion parent = ParentRotation(s);
		Vector3 look = parent * s.referenceLookDir, up = parent * s.referenceUpDir;
		Vector3 right = Vector3.Cross(up, look);
		Vector3 dir = target - s.lastTransform.position;
		float h = 0f, v = 0f;
		if (!isLookToOrigin && dir.sqrMagnitude > 0f)
		{
			dir.Normalize();
			h = Limit(Mathf.Atan2(Vector3.Dot(dir, right), Vector3.Dot(dir, look)) * Mathf.Rad2Deg, s);
			v = Limit(Mathf.Asin(Mathf.Clamp(Vector3.Dot(dir, up), -1f, 1f)) * Mathf.Rad2Deg, s);
		}
		float k = Mathf.Clamp01(Time.deltaTime * s.responsiveness);
		s.angleH = Mathf.Lerp(s.angleH, h, k);
		s.angleV = Mathf.Lerp(s.angleV, v, k);
		Quaternion bend = Quaternion.AngleAxis(s.angleH * effect, up) * Quaternion.AngleAxis(-s.angleV * effect, right);
		Quaternion step = Quaternion.Slerp(Quaternion.identity, bend, 1f / s.chainLength);
		Transform[] chain = chains[s];
		Quaternion[] done = new Quaternion[chain.Length];
		for (int i = 0; i < chain.Length; i++)
		{
			chain[i].rotation = step * chain[i].rotation;
			done[i] = chain[i].localRotation;
		}
		written[s] = done;
	}

	static float Limit(float angle, BendingSegment s)
	{
		float size = Mathf.Abs(angle);
		float turn = Mathf.Max(Mathf.Max(0f, size - s.thresholdAngleDifference) * s.bendingMultiplier, size - s.maxAngleDifference);
		return Mathf.Sign(angle) * Mathf.Min(turn, s.maxBendingAngle);
	}

	Quaternion ParentRotation(BendingSegment s)
	{
		return s.firstTransform.parent != null ? s.firstTransform.parent.rotation : Quaternion.identity;
	}

	static int Depth(Transform t)
	{
		int d = 0;
		for (; t != null; t = t.parent)
			d++;
		return d;
	}
}
