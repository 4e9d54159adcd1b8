// Stand-in for UnityEngine.Animator, RuntimeAnimatorController, AnimationClip and AvatarIKGoal (Unity engine): the Animator
// knows its clips (set from the prefab: `set PATH Animator clips pose1,face1`), the states of each layer (`set PATH Animator
// layers pose1 pose2,face1`: space-separated per layer; none given: every clip on layer 0) and the state last cross-faded on each layer.
using System;
using System.Collections.Generic;
using System.Linq;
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
		public List<string> layers = new List<string>();
		[NonSerialized] public Dictionary<int, string> layerStates = new Dictionary<int, string>();
		string[] StatesOf(int l) => layers.Count == 0 ? clips.Where(c => c != null).Select(c => c.name).ToArray() : l < layers.Count ? layers[l].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
		public RuntimeAnimatorController runtimeAnimatorController => new RuntimeAnimatorController { name = name, animationClips = clips.ToArray() };
		public static int StringToHash(string s)
		{
			uint h = 2166136261;
			foreach (char c in s) h = (h ^ c) * 16777619;
			return (int)h;
		}
		public bool HasState(int layer, int hash) => StatesOf(layer).Any(s => StringToHash(s) == hash);
		// layer -1: the first layer holding that state
		public void CrossFade(string stateName, float transition, int layer = -1)
		{
			if (layer < 0) layer = Math.Max(0, Enumerable.Range(0, Math.Max(1, layers.Count)).FirstOrDefault(l => StatesOf(l).Contains(stateName), -1));
			layerStates[layer] = stateName;
		}
		public void SetIKPositionWeight(AvatarIKGoal g, float w) { }
		public void SetIKRotationWeight(AvatarIKGoal g, float w) { }
		public void SetIKPosition(AvatarIKGoal g, Vector3 p) { }
		public void SetIKRotation(AvatarIKGoal g, Quaternion q) { }
	}
}
