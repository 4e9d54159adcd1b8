/*
 * Gives the material of this object's skinned or plain mesh renderer a fixed render queue once, in
 * Awake, but only when Queue has been changed from -1000.
 */
using UnityEngine;
using System.Collections;

public class SetRenderQueue : MonoBehaviour
{
	public int Queue=-1000;

	void Awake()
	{
		if(Queue==-1000)
		{
			return;
		}
		SkinnedMeshRenderer box = gameObject.GetComponent<SkinnedMeshRenderer> ();
		if (box != null) {
			box.material.renderQueue= Queue;
		}
		MeshRenderer box_Mesh = gameObject.GetComponent<MeshRenderer> ();
		if(box_Mesh!=null){
			box_Mesh.material.renderQueue= Queue;
		}
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
