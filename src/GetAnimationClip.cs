/*
 * Sorts the clips of the Animator's controller, on Awake, into three public lists by name prefix:
 * pose, face and special. The prefixes are tested in that order, so a clip matching more than one
 * goes only into the first list, and clips matching none are dropped. The GameObject needs an
 * Animator with a runtime controller assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetAnimationClip : MonoBehaviour
{

    //动画控制器
    private Animator anim;

    //筛选条件，以该字符开头的动画才加入
    private string str_pose = "pose";
    private string str_face = "face";
    private string str_special = "special";

    //存储pose动画开始frame的数组
    public List<AnimationClip> list_pose = new List<AnimationClip>();
    public List<AnimationClip> list_face = new List<AnimationClip>();
    public List<AnimationClip> list_special = new List<AnimationClip>();
    

    void Awake()
    {
        anim = GetComponent<Animator>();
        AnimationClip[] arr = anim.runtimeAnimatorController.animationClips;

        foreach (AnimationClip a in arr)
        {
            if (a.name.StartsWith(str_pose))
            {
                list_pose.Add(a);
            }
            else if (a.name.StartsWith(str_face))
            {
                list_face.Add(a);
            }
            else if (a.name.StartsWith(str_special))
            {
                list_special.Add(a);
            }
        }
    }

    void TestEvent()
    {
        Debug.Log("TestEvent");
    }
}
