// Stand-in for UnityEngine.Animator, RuntimeAnimatorController, AnimationClip and AvatarIKGoal (Unity engine): the Animator
// knows its clips (set from the prefab: `set PATH Animator clips pose1,face1`) and records the state last cross-faded.
using System.Collections.Generic;
namespace UnityEngine
{
	public partial class AnimationClip : Object { }

	public partial class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips;
	}

	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public partial class Animator : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		public string state;
		public RuntimeAnimatorController runtimeAnimatorController => new RuntimeAnimatorController { name = name, animationClips = clips.ToArray() };
		public static int StringToHash(string s)
		{
			uint h = 2166136261;
			foreach (char c in s) h = (h ^ c) * 16777619;
			return (int)h;
		}
		public bool HasState(int layer, int hash) => clips.Exists(c => c != null && StringToHash(c.name) == hash);
		public void CrossFade(string stateName, float transition, int layer = -1) => state = stateName;
		public void SetIKPositionWeight(AvatarIKGoal g, float w) { }
		public void SetIKRotationWeight(AvatarIKGoal g, float w) { }
		public void SetIKPosition(AvatarIKGoal g, Vector3 p) { }
		public void SetIKRotation(AvatarIKGoal g, Quaternion q) { }
	}
}
