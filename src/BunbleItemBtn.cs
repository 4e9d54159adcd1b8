/*
 * Manages one Bunble decoration and its Close, Scale and Rotate child buttons, which all carry
 * this same component and branch on their GameObject name. The object named Bunble registers
 * itself with TouchCtrlUI as the current option object. While its state is true, it checks each
 * frame for a tap outside itself and its three buttons, and such a tap collapses every tagged
 * Bunble. Clicks expand or collapse a Bunble, destroy it through Close, or flip its texture
 * through Rotate. A double click starts editing its text input, and HideBunble puts the localized
 * placeholder back.
 */
using UnityEngine;

public class BunbleItemBtn : MonoBehaviour 
{	
	private GameObject uiCamera;
	/// <summary>
	/// True only on the object named Bunble; the per-frame outside-tap check in Update runs only
	/// for it.
	/// </summary>
	private bool isMainObject = false;
	
	public GameObject ObjClose;
	public GameObject ObjScale;
	public GameObject ObjRotate;
	
	private bool isBunbleContains = false;
	private bool isCloseContains = false;
	private bool isScaleContains = false;
	private bool isRotateContains = false;
	private bool hasTouchMoved = false;
	
	/// <summary>
	/// Whether this Bunble's buttons are shown; DisplayChildrenBtns copies it onto every widget
	/// except Bunble and Label, and a true value also lets clicks and drags through the sub-state
	/// guard.
	/// </summary>
	public bool state = true;  //default show status
	
	public bool isShowBtn = true;
	
	/// <summary>
	/// Localized placeholder text, assigned only in OnEnable on a Bunble that has a UIInput;
	/// OnDoubleClick compares the input's text against it and HideBunble restores it.
	/// </summary>
	string DefaultValue = string.Empty;
	
	/// <summary>
	/// Mouse position at the last left-button press in the editor, compared on release so that a
	/// drag is not taken as a tap.
	/// </summary>
	Vector3 touchBeginPosition = Vector3.zero;

	void OnEnable()
	{
		if (transform.name.Equals("Bunble"))
		{
			ObjClose = transform.FindChild("Close").gameObject;
			ObjScale = transform.FindChild("Scale").gameObject;
			ObjRotate = transform.FindChild("Rotate").gameObject;
			
			UIInput input = this.gameObject.GetComponentInChildren<UIInput>();
			if (input != null)
			{
				//只重置一次
				DefaultValue = Localization.Get ("InputLabel_DoubleClick_EditText");
				input.value = DefaultValue;
				
			}
		}
		
		uiCamera = GameObject.Find("uiCamera");
		
		if (transform.name.Equals("Bunble"))
		{
			isMainObject = true;
			// Registering the Bunble as soon as it is enabled makes a newly spawned one the
			// selection straight away.
			TouchCtrlUI.GetInstance.optionObj = transform;
		}
	}
	
	void Update()
	{
		if (state && isMainObject)
		{
			Vector3 worldMousePosition  = uiCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
			
			// The cursor is converted to world space because the four colliders are tested by
			// their world-space bounds.
			isBunbleContains = GetComponent<BoxCollider>().bounds.Contains(worldMousePosition);
			isCloseContains = ObjClose.GetComponent<BoxCollider>().bounds.Contains(worldMousePosition);
			isScaleContains = ObjScale.GetComponent<BoxCollider>().bounds.Contains(worldMousePosition);
			isRotateContains = ObjRotate.GetComponent<BoxCollider>().bounds.Contains(worldMousePosition);
			
			//PC
			if (Application.platform == RuntimePlatform.WindowsEditor && uiCamera != null)
			{
				if (Input.GetMouseButtonDown(0))
				{
					touchBeginPosition = Input.mousePosition;
				}
				
				// A release hides the buttons only when it is outside all four colliders and at
				// the press position, with Unity's Vector3 equality allowing tiny differences;
				// dragging the Bunble or pressing one of its buttons never collapses it.
				if (Input.GetMouseButtonUp(0) && !isBunbleContains && !isCloseContains  && !isScaleContains && !isRotateContains && touchBeginPosition == Input.mousePosition)
				{
					HideBunble();
					TouchCtrlUI.GetInstance.optionObj = null;
				}
			}
			
			//Mobile
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (uiCamera != null)
				{
					// hasTouchMoved is reset when the first touch begins and latched once it
					// moves, so only a touch that ends without moving and outside all four
					// colliders collapses the buttons.
					if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
						hasTouchMoved = false;
					if(!hasTouchMoved && Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved)
						hasTouchMoved = true;
					
					if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended && !isBunbleContains && !isCloseContains  && !isScaleContains && !isRotateContains  && !hasTouchMoved)
					{
						HideBunble();
						TouchCtrlUI.GetInstance.optionObj = null;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// OnClickActive
	/// </summary>
	public void OnClick()
	{
		// Input always passes while state is true; when state is false it passes only in the
		// Bubble sub-state, so a collapsed Bunble in another sub-state ignores the click.
		if (!state)
			if (UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.Bubble)  //在其他状态下，不能接受点击事件
				return;
		
		Debug.Log("state = " + state + "\nUIStateCtr.GetInstance._uiSubState = " + UIStateCtr.GetInstance._uiSubState.ToString());
		
		if (this.gameObject.name.Equals("Close"))
		{
			// Close sits two levels below the object it removes, so destroying the grandparent
			// also removes this button.
			Destroy(this.gameObject.transform.parent.parent.gameObject);
		}
		
		if (this.gameObject.name.Equals("Bunble"))
		{
			if(UIStateCtr.GetInstance._uiState != UIStateCtr.UIState.Edit || UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.Bubble)
				return;
			
			Debug.Log("-----nUIStateCtr.GetInstance._uiSubState = " + UIStateCtr.GetInstance._uiSubState.ToString());
			
			// Expanding a collapsed Bunble first collapses every tagged Bunble, then state flips
			// and the widgets follow it.
			if(!state)
			{
				HideBunble();
			}
			state = !state;
			DisplayChildrenBtns();
			
			TouchCtrlUI.GetInstance.optionObj = transform;
		}
		if (this.gameObject.name.Equals("Rotate"))
		{
			// Rotate switches the parent UITexture's flip between Nothing and Horizontally, so a
			// second click mirrors it back.
			if(transform.parent.GetComponent<UITexture>().flip.Equals(UIBasicSprite.Flip.Nothing))
			{
				transform.parent.GetComponent<UITexture>().flip = UIBasicSprite.Flip.Horizontally;
			}
			else
			{
				transform.parent.GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
			}
			
			
		}
	}
	
	/// <summary>
	/// Focuses the child UIInput, and if it still holds the placeholder, empties it and shows the
	/// caret so typing replaces the hint; HideBunble reverses this when the text is left empty.
	/// </summary>
	public void OnDoubleClick()
	{
		if (!state)
			if (UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.Bubble)  //在其他状态下，不能接受点击事件
				return;
		
		Debug.Log("OnDoubleClick");
		
		UIInput input = this.gameObject.GetComponentInChildren<UIInput>();
		
		if (input != null)
		{
			input.SetSelect(true);
			
			if (input.value.Equals(DefaultValue))
			{
				input.value = string.Empty;
				input.caret.enabled = true;
			}
			
			Debug.Log("set input . true");
		}
	}
	
	public void OnDrag()
	{
		
	}
	
	/// <summary>
	/// Only on a Bunble: widgets named Bunble or Label stay enabled and every other widget takes
	/// the value of state; on other objects only isShowBtn changes.
	/// </summary>
	public void DisplayChildrenBtns()
	{
		isShowBtn = true;
		
		if (this.gameObject.name.Equals("Bunble"))
		{
			UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>();
			
			foreach (UIWidget widget in widgets)
			{
				if (widget.name.Equals("Bunble") || widget.name.Equals("Label"))
				{
					widget.enabled = true;
				}
				else
				{
					widget.enabled = state;
				}
			}
		}
	}
	
	/// <summary>
	/// For each object tagged BunbleItem or BunbleItemSure, sets state to false on the component of
	/// the second UIWidget found under it and refreshes its widgets. It then deselects this
	/// object's input and restores the placeholder if the text is empty.
	/// </summary>
	public void HideBunble()
	{
		isShowBtn = false;
		
		foreach(GameObject item in GameObject.FindGameObjectsWithTag("BunbleItem"))
		{
			if(item == null)
				return;
			
			item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<BunbleItemBtn>().state = false;
			item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<BunbleItemBtn>().DisplayChildrenBtns();
		}
		
		foreach(GameObject item in GameObject.FindGameObjectsWithTag("BunbleItemSure"))
		{
			if(item == null)
				return;
			
			item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<BunbleItemBtn>().state = false;
			item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<BunbleItemBtn>().DisplayChildrenBtns();
		}
		
		UIInput input = this.gameObject.GetComponentInChildren<UIInput>();
		
		if (input != null)
		{
			input.SetSelect(false);
			
			if (string.IsNullOrEmpty(input.value))
			{
				input.value = DefaultValue;
				input.caret.enabled = false;
			}
			
			Debug.Log("set input .");
		}
		
		
		
		return;
	}

	
	/// <summary>
	/// HideBunble collapses every tagged item first, then state is forced back to true so this
	/// Bunble's buttons reappear before TouchCtrlUI records and announces the new option object.
	/// </summary>
	public void OnDragStart()
	{
		if (!state)
			if (UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.Bubble)  //在其他状态下，不能接受拖动事件
				return;

		HideBunble();
		
		state = true;
		DisplayChildrenBtns();
		
		TouchCtrlUI.GetInstance.optionObj = transform;
		
		//通知外部
		TouchCtrlUI.GetInstance.OptionObjectChange();
	}
	
	public void OnDragEnd()
	{
		
	}
	
}
