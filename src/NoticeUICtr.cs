/*
 * Shows timed notices. ShowNotice sets the child label, fades the object in over 0.25 seconds and
 * starts a countdown, which Update runs down until it drops below zero and then fades the object
 * out. HideNotice clears the panel at once, and GetInstance is set in Start.
 */
using UnityEngine;

public class NoticeUICtr : MonoBehaviour {
	
	public string noticeStr = string.Empty;
	public enum NoticeState
	{
		On,
		Off,
	}
	
	private static NoticeUICtr _noticectr;
	public NoticeState _noticestate = NoticeState.Off;
	public float noticeTime;
	
	private bool showStr;
	public  GUIStyle style;
	
	public static NoticeUICtr GetInstance
	{
		get{
			return _noticectr;	
		}
	}
	
	void Start()
	{ 
		_noticectr = this;
		// Alpha 0 makes the text drawn by OnGUI transparent, so only the label shows the notice.
		style.normal.textColor = new Color(1,1,1,0);
	}
	
	void OnGUI()
	{
		GUI.Box(new Rect(0,0,Screen.width,100),"noticeStr = " + noticeStr,style);	
	}
	
	void Update()
	{
		if(_noticestate.Equals(NoticeState.On))
		{
			noticeTime -= Time.deltaTime;
			if(noticeTime<0)
			{
				_noticestate = NoticeState.Off;
				TweenAlpha.Begin(this.gameObject,0.25f,0);
			}
		}
	}
	
	public	void ShowNotice (string notice,float time) {
		Debug.Log("notice: " + notice);
		noticeStr = notice;
		
		GetComponentInChildren<UILabel>().text = noticeStr;
		TweenAlpha.Begin(this.gameObject,0.25f,1);
		_noticestate = NoticeState.On;
		noticeTime = time;
	}
	
	public	void HideNotice () {
		
		GetComponent<UIPanel>().alpha=0;
		
		
		_noticestate = NoticeState.Off;
		noticeTime = -1f;
	}
	
	/// <summary>
	/// Scaling the label to zero hides it without touching the state or timer; ResetNoticeTemporary
	/// restores scale one.
	/// </summary>
	public 	void HideNoticeTemporary () {
		GetComponentInChildren<UILabel>().transform.localScale = Vector3.zero;
	}
	
	public	void ResetNoticeTemporary(){
		GetComponentInChildren<UILabel>().transform.localScale = Vector3.one;
	}
	
}
