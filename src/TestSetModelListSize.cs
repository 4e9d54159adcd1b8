/*
 * Sizes and slides a list container relative to a full-screen placeholder widget. The same
 * component sits on the container, its two child lists and several buttons, and each instance
 * picks its behaviour from its GameObject name. Start caches the placeholder's width w and height
 * h, and OnClick reuses those cached values, so Start must have run on the clicked object.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestSetModelListSize : MonoBehaviour {

	private int w;
	private int h;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	// Use this for initialization
	void Start () {
		w = GameObject.Find ("full_placeholder").GetComponent<UIWidget> ().width;
		h = GameObject.Find ("full_placeholder").GetComponent<UIWidget> ().height;

		// The container is 2w wide with its children at x = -w/2 and x = +w/2, so moving it
		// between x = w/2 and x = -w/2 shifts it by exactly one width. It starts at y = -h, one
		// full height below its shown row.
		if (gameObject.name.Equals ("ModelList_placeholder")) {
			GetComponent<UIWidget>().width = w*2;
			GetComponent<UIWidget>().height = h;
			transform.localPosition = new Vector3(w/2,-h);
		}else if(gameObject.name.Equals("SeriesList")){
			Debug.Log("resize serieslist!");
			GetComponent<UIPanel>().baseClipRegion = new Vector4(0,0,w,h);
			transform.localPosition = new Vector3(-w/2,transform.localPosition.y);
		}else if(gameObject.name.Equals("CharacteresList")){
			Debug.Log("resize charactereslist!");
			GetComponent<UIPanel>().baseClipRegion = new Vector4(0,0,w,h);
			transform.localPosition = new Vector3(w/2,transform.localPosition.y);
		}
	}

	public void OnClick(){
		Transform modelList = GameObject.Find ("ModelList_placeholder").transform;

		if (gameObject.name.Equals ("calllistbtn")) {
			
			// Panels are switched on before the slide-in, and WhenModelListHideFinished switches
			// them off again.
			foreach(UIPanel panel in GameObject.Find("ModelList_placeholder").GetComponentsInChildren<UIPanel>()){

				panel.enabled = true;
			}

			modelList.localPosition = new Vector3(w/2,-h);	

		
			// The true argument makes OnFinished fire once, for this tween only.
			TweenPosition tween = TweenPosition.Begin(modelList.gameObject,0.25f,new Vector3(w/2,0));
			tween.method = UITweener.Method.Linear;
			EventDelegate.Add (tween.onFinished, OnFinished,true);

		}else if(gameObject.name.Equals("SeriesBtn")){
			//让modellist的tween position的to=(-w/2,0)
			TweenPosition tween = TweenPosition.Begin(modelList.gameObject,0.25f,new Vector3(-w/2,0));

			//播放该tween
			tween.method = UITweener.Method.Linear;
		}else if(gameObject.name.Equals("CharacteresBtn")){
			//让modellist的tween position的to=(w/2,0)
			TweenPosition tween = TweenPosition.Begin(modelList.gameObject,0.25f,new Vector3(w/2,0));
			//播放该tween
			tween.method = UITweener.Method.Linear;
		}else if(gameObject.name.Equals("ModelListCloseBtn")){
			// Keeping the current x lets whichever list is showing slide straight down.
			TweenPosition tween =  TweenPosition.Begin(modelList.gameObject,0.25f,new Vector3(modelList.localPosition.x,-h));
			tween.method = UITweener.Method.Linear;
		}
	}

	public void WhenModelListHideFinished(){

		foreach(UIPanel panel in GameObject.Find("ModelList_placeholder").GetComponentsInChildren<UIPanel>()){
			
			panel.enabled = false;
		}

	}

	void OnFinished(){
		Debug.Log ("xxx");
	}

	public  void OnModelListAnimationFinished(string tag){
		Debug.Log(tag);

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void WhenModelListAnimationFinish(){
		if (gameObject.name.Equals ("ModelList_placeholder")) {
			// TweenPosition.Begin sets from to where the tween started, so this tells which end
			// the last tween stopped at.
			if(transform.localPosition == GetComponent<TweenPosition>().from){
				Debug.Log("show series list!");

			}else if(transform.localPosition == GetComponent<TweenPosition>().to){
				Debug.Log("show characteres list!");
			}
		}
	}

}
