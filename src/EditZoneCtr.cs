/*
 * Runs the edit toolbar of a photo editing screen. Five tools (beauty, eraser, filter, paster and
 * bubble) each have a call button that opens its panel and confirm and cancel buttons that close
 * it. All three buttons go to one handler per tool, which branches on the clicked GameObject's
 * name. Opening a panel sets the matching UIStateCtr sub-state and slides the panel to the origin.
 * Closing sets the sub-state back to Edit and slides the panel down by its own height. On close,
 * confirm keeps the tool's changes and cancel restores or destroys them.
 */
using UnityEngine;

public class EditZoneCtr : MonoBehaviour
{
	/// <summary>
	/// Assigned only in Start, so GetInstance returns null until this component has started, and a
	/// second instance would replace the first.
	/// </summary>
	private static EditZoneCtr _editctr;
	public static EditZoneCtr GetInstance{
		get{ return _editctr;}
	}
	public UIButton _beautyBtn;
	public UIButton _eraserBtn;
	public UIButton _filterBtn;
	public UIButton _pasterBtn;
	public UIButton _bunbleBtn;

	public UIPanel _editZone;
	public SegmentCtr _eraserSeg;
	/// <summary>
	/// Panels moved by the Show* methods. Each one is shown at local (0,0) and hidden at
	/// (0,-height).
	/// </summary>
	public UISprite _editCtr, _beautyCtr, _eraserCtr,_filterCtr,_pasterCtr,_bubbleCtr;
	public UIButton _beautyConfirmBtn, _beautyCancelBtn;
	public UISlider _eraserSwitcher;
	public UIButton _eraserSwitcherBtn, _eraserBackBtn;
	public GameObject _eraserQuestBtn;
	public UIButton _eraserConfirmBtn,_eraserCancelBtn, 
					_filterConfirmBtn,_filterCancelBtn,
					_pasterConfirmBtn,_pasterCancelBtn,
					_bubbleConfirmBtn,_bunbbleCancelBtn;
	public GameObject slider_Beauty;
	/// <summary>
	/// A tool's call, confirm and cancel buttons share one delegate, and that handler tells them
	/// apart only by obj.name. Renaming these buttons in the scene therefore changes which branch
	/// runs.
	/// </summary>
	void Start(){
		_editctr = this;
		UIEventListener.Get(_eraserBtn.gameObject).onClick = WhenEraserBtnOnClick;
		UIEventListener.Get(_eraserConfirmBtn.gameObject).onClick = WhenEraserBtnOnClick;
		UIEventListener.Get(_eraserCancelBtn.gameObject).onClick = WhenEraserBtnOnClick;
		UIEventListener.Get(_filterBtn.gameObject).onClick = WhenFilterBtnOnClick;
		UIEventListener.Get(_filterConfirmBtn.gameObject).onClick = WhenFilterBtnOnClick;
		UIEventListener.Get(_filterCancelBtn.gameObject).onClick = WhenFilterBtnOnClick;
		UIEventListener.Get(_eraserBackBtn.gameObject).onClick = WhenEraserBackBtnOnClick;
		UIEventListener.Get(_eraserQuestBtn.gameObject).onClick = WhenEraserQuestBtnOnClick;
		UIEventListener.Get(_pasterBtn.gameObject).onClick = WhenPasterBtnOnClick;
		UIEventListener.Get(_pasterConfirmBtn.gameObject).onClick = WhenPasterBtnOnClick;
		UIEventListener.Get(_pasterCancelBtn.gameObject).onClick = WhenPasterBtnOnClick;
		UIEventListener.Get(_bunbleBtn.gameObject).onClick = WhenBunbleBtnOnClick;
		UIEventListener.Get(_bubbleConfirmBtn.gameObject).onClick = WhenBunbleBtnOnClick;
		UIEventListener.Get(_bunbbleCancelBtn.gameObject).onClick = WhenBunbleBtnOnClick;
		UIEventListener.Get(_beautyBtn.gameObject).onClick = WhenBeautyBtnOnClick;
		UIEventListener.Get(_beautyConfirmBtn.gameObject).onClick = WhenBeautyBtnOnClick;
		UIEventListener.Get(_beautyCancelBtn.gameObject).onClick = WhenBeautyBtnOnClick;
		
		// The beauty slider is optional. If it has no SliderSendMessage, one is added and told to
		// send "ChangeValue_Beauty" to this object. Otherwise the existing one is reset to 0. The
		// direct call afterwards sets FilterInfor's beauty level to 0 on both paths.
		if (slider_Beauty) {
			SliderSendMessage ctr = slider_Beauty.GetComponent<SliderSendMessage>();
			float value = 0f;
			if (ctr == null){
				ctr = slider_Beauty.AddComponent<SliderSendMessage>();
				ctr.onInit(gameObject, "ChangeValue_Beauty", value);
			}else{
				ctr.ResetValue(value);
			}
			ChangeValue_Beauty(value);
			
		}
		
		// Beauty starts switched off, and it is switched on only by the call button.
		Beauty_Switch(false);
	}
	
	public void WhenBeautyBtnOnClick(GameObject obj){
		
		// "CallBeautyBtn" opens the panel and switches beauty on. Any other name closes it. The
		// confirm and cancel branches are empty, and Beauty_Switch is not called here, so beauty
		// stays on at the slider's last value.
		if (obj.name.Equals("CallBeautyBtn")){
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Beauty );
			ShowBeautyCtr(true);
			Beauty_Switch(true);
		}else{
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit );
			ShowBeautyCtr(false);
			if(obj.name.Equals("BeautyConfirmBtn")){
			}
			else if(obj.name.Equals("BeautyCancelBtn")){
			}
		}
	}
	
	public void ChangeValue_Beauty(float _value) {
		FilterInfor.GetInstance.BeautySet(_value);
		
	}
	public void Beauty_Switch(bool _isOpen) {
		FilterInfor.GetInstance.BeautySwitch(_isOpen);
		
	}

	
	public void WhenEraserBackBtnOnClick(GameObject obj){
		EraserTool.GetInstance.OptionListSubItem();
	}
	
     public void WhenEraserQuestBtnOnClick(GameObject obj)
    {
		// Shows the localized hint for 1.5 seconds, then replays the hand hint if an "EraseHint"
		// object is found. GameObject.Find only finds active objects, so an inactive hint is
		// skipped.
		NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Erase_segInfo_Erase"),1.5f);
		
		GameObject erasehint=GameObject.Find("EraseHint");
		if(erasehint!=null)
		erasehint.GetComponent<HandHintController>().ShowHandHint();
    }
	
	//橡皮按钮
	public void WhenEraserBtnOnClick(GameObject obj){
		if (obj.name.Equals("CallEraserBtn")){
			if (CCharacterController.GetInstance.currentSerieItem!=null)
			if (CCharacterController.GetInstance.currentSerieItem._serie_earse_flag.Equals("0")){
				NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Copyright"),1.5f);
				return;
			}
			
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Eraser );
			ShowEraserCtr(true);
			_eraserSeg.OnClick();

		    GameObject erasehint=GameObject.Find("EraseHint");
		    if(erasehint!=null)
		    erasehint.GetComponent<HandHintController>().ShowHandHint();

	
		}else{
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit );
			ShowEraserCtr(false);
			// Save writes the current edit surface texture into texList[1], so a later cancel
			// returns to this saved texture. Cancel puts texList[1] back on the surface, which
			// drops erasing done since the last save. Any other name only closes the panel.
			if (obj.name.Equals("EraserSaveBtn")){
				CCameraController.GetInstance.gameObject.GetComponent<CaptureScreen>().texList[1] = EditTexCtr.GetInstance._editTexSurface.mainTexture as Texture2D;
				EraserTool.GetInstance.ResetTexture();
				
			}else if (obj.name.Equals("EraserCancelBtn")){
				EditTexCtr.GetInstance._editTexSurface.mainTexture = null;
				EditTexCtr.GetInstance._editTexSurface.mainTexture = CCameraController.GetInstance.gameObject.GetComponent<CaptureScreen>().texList[1];
				EraserTool.GetInstance.ResetTexture();
			}
			// Every close path turns translucency off and resets the eraser option list, whether
			// it was a save, a cancel or neither.
			EraserTool.GetInstance.WhenTranslucentChange(false);
			EraserTool.GetInstance.ResetEraserOptionList();
		}
	}
	
	/// <summary>
	/// Both methods write the static EraserTool mode, so the setting is shared and not tied to this
	/// instance.
	/// </summary>
	public void OpenEraseFunction(){
		EraserTool._opeartionMode = EraserTool.OpeartionMode.Erase;
	}
	
	public void PauseEraseFunction(){
		EraserTool._opeartionMode = EraserTool.OpeartionMode.None;
	}
	
	//滤镜按钮
	public void WhenFilterBtnOnClick(GameObject obj){
		
		if (obj.name.Equals("CallFilterBtn")){
			if (CCharacterController.GetInstance.currentSerieItem!=null)
			if (CCharacterController.GetInstance.currentSerieItem._serie_filter_flag.Equals("0")){
				NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Copyright"),1.5f);
				return;
			}
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Filter);
			ShowFilterCtr(true);
		}else{
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit );
			ShowFilterCtr(false);
			// Confirm makes the current filter the stored one. Cancel reapplies the stored filter
			// and sets the current filter back to it.
			if (obj.name.Equals("FilterConfirmBtn")){			
				FilterInfor.GetInstance._storeFilter = FilterInfor.GetInstance._currentFilter;
			}else if (obj.name.Equals("FilterCancelBtn")){
				FilterInfor.GetInstance.ChangeFilter(FilterInfor.GetInstance._storeFilter);
				FilterInfor.GetInstance._currentFilter = FilterInfor.GetInstance._storeFilter;
				// Every FilterItem is first painted unselected. Then the item whose GameObject
				// name equals the stored filter is highlighted, so item names must match filter
				// names. Index [1] is the second UISprite in GetComponentsInChildren order, and
				// that order includes the item itself.
				foreach (GameObject filterItem in GameObject.FindGameObjectsWithTag("FilterItem")){
					filterItem.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._unseletFilterTextBgColor;
					filterItem.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;
					if (filterItem.name.Equals(FilterInfor.GetInstance._storeFilter)){
						filterItem.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._hightLightTextColor;
						filterItem.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._whitColor;
					}
				}
			}
		}
	}
	
	//贴片功能的按钮
	public void WhenPasterBtnOnClick(GameObject obj){
		if (obj.name.Equals("CallPasterBtn")){
			if (CCharacterController.GetInstance.currentSerieItem!=null)
			if (CCharacterController.GetInstance.currentSerieItem._serie_stamp_id.Equals("0")){
				NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Copyright"),1.5f);
				return;
			}
			
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Stamp);			
			ShowStampCtr(true);
		}else{
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit );
			ShowStampCtr(false);
			if (obj.name.Equals("PasterConfirmBtn")){
				// Confirm locks each new sticker. It clears the PasterItemBtn state, disables
				// dragging on the first child, retags the item "PasterItemSure" and calls
				// DisplayChildrenBtns on the second UIWidget found. A null entry ends the whole
				// handler, so the steps after the loops do not run.
				GameObject[] pasteritems = GameObject.FindGameObjectsWithTag("PasterItem");

				foreach (GameObject item in pasteritems){
					if(item == null)
					{
						return;
					}
					item.transform.GetChild(0).GetComponent<PasterItemBtn>().state = false;
					item.transform.GetChild(0).GetComponent<UIDragObject>().enabled = false;
					item.tag = "PasterItemSure";
					
					item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<PasterItemBtn>().state = false;
					item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<PasterItemBtn>().DisplayChildrenBtns();
				}

				// The tag search reads current tags, so this set holds the stickers just retagged
				// above as well as earlier confirmed ones. All of them get the same locking again.
				GameObject[] pasteritemsures = GameObject.FindGameObjectsWithTag("PasterItemSure");

				foreach (GameObject item in pasteritemsures){
					if(item == null)
					{
						return;
					}
					item.transform.GetChild(0).GetComponent<PasterItemBtn>().state = false;
					item.transform.GetChild(0).GetComponent<UIDragObject>().enabled = false;
					item.tag = "PasterItemSure";
					
					item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<PasterItemBtn>().state = false;
					item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<PasterItemBtn>().DisplayChildrenBtns();
				}
				
				UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit);
			}else if (obj.name.Equals("PasterCancelBtn")){
				// Cancel destroys only unconfirmed "PasterItem" objects. Stickers already tagged
				// "PasterItemSure" survive.
				GameObject[] pasteritems = GameObject.FindGameObjectsWithTag("PasterItem");
				foreach (GameObject item in pasteritems){
					if(item != null)
					{
						Destroy(item);
					}
				}

				// Unity's Destroy takes effect after the current frame's updates, so this search
				// can still return items queued for destruction above. Those items have their
				// second sprite recoloured.
				foreach(GameObject item in GameObject.FindGameObjectsWithTag("PasterItem")){
					item.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._unseletFilterTextBgColor;
				}

				UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit);
			}
			// Reached on both confirm and cancel unless a null item returned early, and it clears
			// TouchCtrlUI's selected object.
			TouchCtrlUI.GetInstance.optionObj = null;
		}
	}
	
	//气泡功能的按钮
	public void WhenBunbleBtnOnClick(GameObject obj){
		
		// Follows the paster flow using the "BunbleItem" and "BunbleItemSure" tags and
		// BunbleItemBtn. Unlike the paster flow, the confirm loops have no null check.
		if (obj.name.Equals("CallTextBtn")){
			if (CCharacterController.GetInstance.currentSerieItem!=null)
			if (CCharacterController.GetInstance.currentSerieItem._serie_bubble_id.Equals("0")){
				NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Copyright"),1.5f);
				return;
			}
			
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Bubble);
			ShowBunbleCtr(true);
		}else{
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit);
			ShowBunbleCtr(false);
			// Retagging in the first loop puts those bubbles into the second search, so both new
			// and earlier confirmed bubbles are locked again.
			if (obj.name.Equals("BubbleConfirmBtn")){
				GameObject[] bunbleitems = GameObject.FindGameObjectsWithTag("BunbleItem");
				
				foreach (GameObject item in bunbleitems){
					item.transform.GetChild(0).GetComponent<BunbleItemBtn>().state = false;
					item.transform.GetChild(0).GetComponent<UIDragObject>().enabled = false;
					item.tag = "BunbleItemSure";
					
					item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<BunbleItemBtn>().state = false;
					item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<BunbleItemBtn>().DisplayChildrenBtns();
				}

				GameObject[] bunbleitemsures = GameObject.FindGameObjectsWithTag("BunbleItemSure");
				
				foreach (GameObject item in bunbleitemsures){
					item.transform.GetChild(0).GetComponent<BunbleItemBtn>().state = false;
					item.transform.GetChild(0).GetComponent<UIDragObject>().enabled = false;
					item.tag = "BunbleItemSure";
					
					item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<BunbleItemBtn>().state = false;
					item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<BunbleItemBtn>().DisplayChildrenBtns();
				}
				
				UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit);
				Debug.Log("UIStateCtr.UISubState = " + UIStateCtr.GetInstance._uiSubState.ToString());
			}else if (obj.name.Equals("BubbleCancelBtn")){
				// Only unconfirmed bubbles are destroyed. Because Destroy is deferred, the
				// following search may still find them and recolour them.
				GameObject[] bunbleitems = GameObject.FindGameObjectsWithTag("BunbleItem");
				foreach (GameObject item in bunbleitems){
					if(item !=null){
						Destroy(item);	
					}
				}
				
				foreach(GameObject item in GameObject.FindGameObjectsWithTag("BunbleItem")){
					item.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._unseletFilterTextBgColor;
				}
				UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit);
				Debug.Log("UIStateCtr.UISubState = " + UIStateCtr.GetInstance._uiSubState.ToString());
			}
			TouchCtrlUI.GetInstance.optionObj = null;
		}
	}
	
	public void ResetEditCtr(){
		
	}

	/// <summary>
	/// Showing enables the panel, sets the parent's and the sprite's alpha to 1, then tweens the
	/// sprite to (0,0) over 0.3 seconds. Hiding only tweens it down, for example to y = -120 when
	/// the height is 120, and leaves the panel enabled and the alpha unchanged.
	/// </summary>
	public void ShowEditCtr(bool show){
		if (show){		
			_editZone.enabled = true;
			_editCtr.parent.alpha = 1f;		
			_editCtr.alpha = 1f;
			TweenPosition tw = TweenPosition.Begin(_editCtr.gameObject,0.3f , new Vector3(0f,0f));
			tw.PlayForward();
		}else{			
			TweenPosition tw = TweenPosition.Begin(_editCtr.gameObject, 0.3f, new Vector3(0f,-_editCtr.height));
			tw.PlayForward();
		}
	}
	
	
	
	/// <summary>
	/// The tool panels use the same slide pattern with a 0.2 second tween. Hiding never lowers
	/// their alpha.
	/// </summary>
	public void ShowBeautyCtr(bool show){
		if (show){
			_beautyCtr.alpha = 1f;
			TweenPosition tw = TweenPosition.Begin(_beautyCtr.gameObject, 0.2f,new Vector3(0f,0f));
			tw.PlayForward();
		}else {
			TweenPosition tw = TweenPosition.Begin(_beautyCtr.gameObject, 0.2f,new Vector3(0f, -_beautyCtr.height));
			tw.PlayForward();
		}
	}
	
	public void ShowEraserCtr(bool show){
		if (show){
			_eraserCtr.alpha = 1f;
			TweenPosition tw = TweenPosition.Begin(_eraserCtr.gameObject, 0.2f,new Vector3(0f,0f));
			tw.PlayForward();
		}else{
			TweenPosition tw = TweenPosition.Begin(_eraserCtr.gameObject, 0.2f,new Vector3(0f, -_eraserCtr.height));
			tw.PlayForward();
		}
	}
	
	public void ShowFilterCtr(bool show){
		if (show){
			_filterCtr.alpha = 1f;
			TweenPosition tw = TweenPosition.Begin(_filterCtr.gameObject, 0.2f,new Vector3(0f,0f));
			tw.PlayForward();
		}else{
			TweenPosition tw = TweenPosition.Begin(_filterCtr.gameObject, 0.2f,new Vector3(0f, -_filterCtr.height));
			tw.PlayForward();
		}
	}
	
	public void ShowStampCtr(bool show){
		if (show){
			_pasterCtr.alpha = 1f;
			TweenPosition tw = TweenPosition.Begin(_pasterCtr.gameObject, 0.2f,new Vector3(0f,0f));
			tw.PlayForward();
		}else{
			TweenPosition tw = TweenPosition.Begin(_pasterCtr.gameObject, 0.2f,new Vector3(0f, -_pasterCtr.height));
			tw.PlayForward();
		}
	}
	
	public void ShowBunbleCtr(bool show){
		if (show){
			_bubbleCtr.alpha = 1f;
			TweenPosition tw = TweenPosition.Begin(_bubbleCtr.gameObject, 0.2f,new Vector3(0f,0f));
			tw.PlayForward();
		}else{
			TweenPosition tw = TweenPosition.Begin(_bubbleCtr.gameObject, 0.2f,new Vector3(0f, -_bubbleCtr.height));
			tw.PlayForward();
		}
	}

	/// <summary>
	/// Treats the slider as a two-position switch. A value of exactly 0 turns translucency on,
	/// highlights the button and shows the "on" notice. Exactly 1 turns it off. Any value in
	/// between does nothing.
	/// </summary>
	public void WhenEraserTranslucentValueChange(){
		if (_eraserSwitcher.value == 0){
			EraserTool.GetInstance.WhenTranslucentChange(true);
			_eraserSwitcherBtn.defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
			NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Transparent_On"),1.5f);
		}else if (_eraserSwitcher.value == 1){
			EraserTool.GetInstance.WhenTranslucentChange(false);
			_eraserSwitcherBtn.defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
			NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Transparent_Off"),1.5f);
		}
	}
}
