/*
 * Enables UIPanel components on demand, once per group. CheckModelListState enables the panels on
 * this object and its children, and CheckModelState enables those under the object named
 * ModelOptions. Each method then sets its flag, so later calls return at once.
 */
using UnityEngine;

public class TestUI : MonoBehaviour {

	public bool ModelListInited = false;
	public bool ModelUIInited = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CheckModelListState()
	{
		if (ModelListInited) {
			return ;
		}
		
		UIPanel[] childToEnable = gameObject.GetComponentsInChildren<UIPanel> ();
		
		foreach (UIPanel child in childToEnable) {
			child.enabled = true;
		}
		ModelListInited = true;
	}

	public void CheckModelState()
	{
		if (ModelUIInited) {
			return ;
		}
		
		// Find needs ModelOptions to be active, and GetComponentsInChildren without arguments
		// skips inactive children.
		UIPanel[] childToEnable = GameObject.Find("ModelOptions").GetComponentsInChildren<UIPanel> ();
		
		foreach (UIPanel child in childToEnable) {
			child.enabled = true;
		}
		ModelUIInited = true;
	}
	
	public void OnClick()
	{
	}
}
