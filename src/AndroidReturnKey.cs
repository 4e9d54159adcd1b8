/*
 * Maps the Escape key, which Unity reports for the Android back key, to the back action for
 * whatever is showing. Each press runs one branch, checked in priority order. An open exit alert
 * is cancelled first, then an open help overlay is hidden. Otherwise the pair of UI state and
 * sub-state from UIStateCtr picks which controller's close or back handler to call, and pairs not
 * listed do nothing.
 */
using UnityEngine;

public class AndroidReturnKey : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// GetKeyDown is true only on the frame the key goes down, so holding the key triggers one
		// back action.
		if (Input.GetKeyDown (KeyCode.Escape)) {

			OnReturnKeyDown();
			
		}
		
	}

	/// <summary>
	/// Handlers are given either this object, for the general back action, or the panel's cancel
	/// button, looked up by name at the moment of the press.
	/// </summary>
	void OnReturnKeyDown()
	{
		Debug.Log ("OnReturnKeyDown");
		//优先级最高的按钮点击是AlertExit
		if(UIAlertExit.GetInstance.isShowingAlert)
		{
			// Returning here keeps a single press from also closing the panel under the alert.
			UIAlertExit.GetInstance.OnClickCancel();
			return;
		}
		if(ClickToSetDeactive.isShowingHelp){

			Debug.Log("QuestBg set deactive");
			// GameObject.Find only returns active objects, so if QuestBg is not found the help
			// flag stays set and later presses keep taking this branch instead of the state-based
			// ones.
			GameObject questBg = GameObject.Find("QuestBg");
			if(questBg != null){
				questBg.SetActive(false);
				ClickToSetDeactive.isShowingHelp = false;
			}
			
		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Capture && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Capture)
		{
			//退出app
			MainUICtr.GetInstance.WhenBackBtnOnClick(gameObject);

		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Capture && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.ModelChoose)
		{
			//隐藏模型列表
			MCZCtr.GetInstance.WhenMCZCloseBtnOnClick(gameObject);

		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Capture && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.ModelCtr)
		{
			//隐藏模型动作列表
			MainUICtr.GetInstance.WhenModelBtnOnClick(GameObject.Find("ModelBarHide"));
			
		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Capture && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.LightCtr)
		{
			//隐藏灯光列表
			MainUICtr.GetInstance.WhenLightCustomBtnOnClick(GameObject.Find("LightCustomCancel"));
		
		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Edit)
		{
			//返回拍摄页
			MainUICtr.GetInstance.WhenBackBtnOnClick(gameObject);

		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Eraser)
		{
			//隐藏橡皮列表
			EditZoneCtr.GetInstance.WhenEraserBtnOnClick(GameObject.Find("EraserCancelBtn"));

		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Filter)
		{
			//隐藏滤镜列表
			EditZoneCtr.GetInstance.WhenFilterBtnOnClick(GameObject.Find("FilterCancelBtn"));
			
		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Stamp)
		{
			//隐藏图章列表
			EditZoneCtr.GetInstance.WhenPasterBtnOnClick(GameObject.Find("PasterCancelBtn"));
			
		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Bubble)
		{
			//隐藏气泡面板
			EditZoneCtr.GetInstance.WhenBunbleBtnOnClick(GameObject.Find("BubbleCancelBtn"));
		}else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Submit && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Submit){
			//返回拍摄页
			MainUICtr.GetInstance.WhenBackBtnOnClick(gameObject);
		}
	}

}
