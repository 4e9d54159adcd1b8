/*
 * Plain data holder with seven public string fields and no behaviour.
 */
using UnityEngine;

public class testCharacter {
	public string _id;
	public string _en;
	public string _cn;
	public string _jp;
	public string _zh;
	public string _url;
	public string _exist;
}
