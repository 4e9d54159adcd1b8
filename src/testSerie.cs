/*
 * Data holder with the same seven string fields as testCharacter plus a list of testCharacter,
 * which the constructor creates empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

public class testSerie  {
	
	public string _id;
	public string _en;
	public string _cn;
	public string _jp;
	public string _zh;
	public string _url;
	public string _exist;
	
	public List<testCharacter> characterList;
	
	public testSerie()	{
		characterList = new List<testCharacter>();
	}
}
