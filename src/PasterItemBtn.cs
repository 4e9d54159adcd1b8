/*
 * Manages one Paster decoration and its Close, Scale and Rotate child buttons, which share this
 * component and branch on their GameObject name. The Paster registers itself with TouchCtrlUI when
 * enabled, and while its state is true it collapses every tagged Paster after a tap outside itself
 * and its buttons. Clicks expand or collapse a Paster, destroy it through Close, or flip its
 * texture through Rotate, and a drag start selects it. Input is gated on the Stamp sub-state.
 */
using UnityEngine;

public class PasterItemBtn : MonoBehaviour
{


	/// <summary>
	/// True only on the object named Paster; the outside-tap check in Update runs only for it.
	/// </summary>
	private bool isMainObject = false;
	private GameObject uiCamera;
	
	public GameObject ObjClose;
	public GameObject ObjScale;
	public GameObject ObjRotate;
	
	private bool isPasterContains = false;
	private bool isCloseContains = false;
	private bool isScaleContains = false;
	private bool isRotateContains = false;
	private bool hasTouchMoved = false;
	
	/// <summary>
	/// Whether this Paster's buttons are shown; DisplayChildrenBtns copies it onto every widget
	/// except the one named Paster.
	/// </summary>
	public bool state = true;  //default show status
	
	public bool isShowBtn = true;
	
	/// <summary>
	/// Mouse position at the last left-button press in the editor, compared on release so that
	/// drags do not count as taps.
	/// </summary>
	Vector3 touchBeginPosition = Vector3.zero;

	void OnEnable()
	{
		if (transform.name.Equals("Paster"))
		{
			ObjClose = transform.FindChild("Close").gameObject;
			ObjScale = transform.FindChild("Scale").gameObject;
			ObjRotate = transform.FindChild("Rotate").gameObject;
			
			isMainObject = true;
			TouchCtrlUI.GetInstance.optionObj = transform;
		}
		
		uiCamera = GameObject.Find("uiCamera");
	}

	void Update()
	{
		if (state && isMainObject)
		{
			Vector3 worldMousePosition  = uiCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
			
			isPasterContains = GetComponent<BoxCollider>().bounds.Contains(worldMousePosition);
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
				
				// A release collapses the buttons only when it lands outside all four colliders
				// and at the press position, within Unity's Vector3 equality tolerance.
				if (Input.GetMouseButtonUp(0) && !isPasterContains && !isCloseContains  && !isScaleContains  && !isRotateContains && touchBeginPosition == Input.mousePosition)
				{
					HidePaster();
					TouchCtrlUI.GetInstance.optionObj = null;
				}
			}
			
			//Mobile
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				if (uiCamera != null)
				{
					// hasTouchMoved is reset when the first touch begins and latched once it
					// moves, so only an unmoved touch ending outside all four colliders collapses
					// the buttons.
					if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
						hasTouchMoved = false;
					if(!hasTouchMoved && Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved)
						hasTouchMoved = true;
					
					if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended && !isPasterContains && !isCloseContains  && !isScaleContains  && !isRotateContains && !hasTouchMoved)
					{
						HidePaster();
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
		// Input always passes while state is true; when state is false it passes only in the Stamp
		// sub-state.
		if (!state)
			if (UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.Stamp)  //在其他状态下，不能接受点击事件
				return;
		
		if (this.gameObject.name.Equals("Close"))
		{
			Debug.Log("Close");
			// Close sits two levels below the Paster, so destroying the grandparent removes the
			// whole decoration.
			Destroy(this.gameObject.transform.parent.parent.gameObject);
		}
		
		if (this.gameObject.name.Equals("Paster"))
		{
			if(UIStateCtr.GetInstance._uiState != UIStateCtr.UIState.Edit || UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.Stamp)
				return;
			
			//隐藏其他图片装饰物的btns
			if(!state)
			{
				HidePaster();
			}
			state = !state;
			DisplayChildrenBtns();
			
			TouchCtrlUI.GetInstance.optionObj = transform;
			
		}
		if (this.gameObject.name.Equals("Rotate"))
		{
			// Rotate switches the parent UITexture's flip between Nothing and Horizontally.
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
	
	public void OnDrag()
	{
	}
	
	/// <summary>
	/// Only on a Paster: its own widget stays enabled and every other widget takes the value of
	/// state.
	/// </summary>
	public void DisplayChildrenBtns()
	{
		isShowBtn = true;
		
		if (this.gameObject.name.Equals("Paster"))
		{
			UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>();
			
			foreach (UIWidget widget in widgets)
			{
				if (widget.name.Equals("Paster"))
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
	/// For each object tagged PasterItem or PasterItemSure, sets state to false on the component of
	/// the second UIWidget found under it and refreshes its widgets.
	/// </summary>
	public void HidePaster()
	{
		isShowBtn = false;
		
		foreach(GameObject item in GameObject.FindGameObjectsWithTag("PasterItem"))
		{
			if(item == null)
				return;
			
			item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<PasterItemBtn>().state = false;
			item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<PasterItemBtn>().DisplayChildrenBtns();
			
		}
		
		foreach(GameObject item in GameObject.FindGameObjectsWithTag("PasterItemSure"))
		{
			if(item == null)
				return;
			
			item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<PasterItemBtn>().state = false;
			item.GetComponentsInChildren<UIWidget>()[1].gameObject.GetComponent<PasterItemBtn>().DisplayChildrenBtns();
			
		}
		
		
		
	}

	
	/// <summary>
	/// HidePaster runs first and state is then forced to true, so this Paster is the one left
	/// expanded before TouchCtrlUI records and announces it.
	/// </summary>
	public void OnDragStart()
	{
		if (!state)
			if (UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.Stamp)  //在其他状态下，不能接受拖动事件
				return;

		HidePaster();
		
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
