/*
 * Plays Animator states picked from a filtered list of clips. Init keeps the controller's clips
 * whose names start with a prefix and chooses the layer. ChangePose, by index or by name,
 * cross-fades to the state named like the clip. OnGUI offers one button per clip that does the
 * same.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class AnimationController_Base : MonoBehaviour {
	public const string  str_pose="pose";
	public const string str_face="face";
	public const string str_special="special";
	public Animator anim ;									//动画组件
	private int layerIndex = 0;									// 动画层
	public float crossFadeTime = 0.2f;							//动画过渡时间
	public List<AnimationClip> animations = new List<AnimationClip>();
	public bool IsShowBottom=true;
	
	public virtual void Init(string _anim_state_name)
	{
		anim = GetComponent<Animator>();
		AnimationClip[] temp_clips = anim.runtimeAnimatorController.animationClips;
		foreach (AnimationClip item in temp_clips)
		{
			if(	item.name.StartsWith(_anim_state_name) )
			{
				// Clips are appended, so a second Init call adds to the existing list.
				animations.Add(item);
			}
		}
		// Pose and special clips use layer 0 and face clips use layer 1; any other prefix keeps
		// the current layer, 0 by default.
		if(_anim_state_name.Equals(str_pose)||_anim_state_name.Equals(str_special)){
			layerIndex=0;
		}else if(_anim_state_name.Equals(str_face)){
			layerIndex=1;
		}
	}

	public virtual void ChangePose(int _index) {
		if(_index>=0&&_index<animations.Count)
		{
			int stateHash = Animator.StringToHash ( animations[_index].name);
			// The state is looked up by the clip's name, so this succeeds only where the Animator
			// state has the same name as its clip.
			if (anim.HasState(layerIndex, stateHash))
			{
				anim.CrossFade(animations[_index].name,crossFadeTime);
				Debug.Log("anim.CrossFade (animations [_index].name, crossFadeTime); = "+_index);
			}else{
				Debug.LogError("there is not have the node");
			}
		}else{
			Debug.LogError("there is not have the animation");
		}
	}
	
	
	public virtual bool ChangePose(string _stateName){
		int new_pose_Index=-1;
		for(int i=0;i<animations.Count;i++){
			if(animations[i].name.Equals(_stateName)){
				new_pose_Index = i;
				break;
			}
		}
		// A name not in the list passes -1, which falls into the out-of-range branch and logs an
		// error before false is returned.
		this.ChangePose(new_pose_Index);
		if(new_pose_Index !=-1){
			return true;
		}
		return false;
	}
	
	
	void OnGUI()
	{
		if( IsShowBottom == false )
			return;
		// Buttons are stacked in a 100-pixel column along the right edge of the screen.
		GUILayout.BeginArea(new Rect(Screen.width-100,0,100,Screen.height));
		foreach(AnimationClip clip in animations)
		{
			if(GUILayout.Button(clip.name,GUILayout.Height(35)))
			{
				int stateHash = Animator.StringToHash ( clip.name);
				if (anim.HasState(layerIndex, stateHash))
				{
					anim.CrossFade(clip.name,crossFadeTime);
				}else{
					Debug.LogError("there is not have the node");
				}
			}
		}
		GUILayout.EndArea();
	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
