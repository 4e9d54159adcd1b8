using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inspector-filled lists; the four series arrays hold model names read by LoadModelItem.
/// </summary>
public class TestData : MonoBehaviour {

	public List<string> poselist;

	public List<CAnimations> canimationsList;

	public string[] _paka;
	public string[] _maidou;
	public string[] _unitychan;
	public string[] _monsterhunt;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
