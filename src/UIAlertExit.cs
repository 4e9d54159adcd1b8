/*
 * Exit confirmation dialog reached through a static instance; Show and Hide fade it with a 0.2
 * second alpha tween and keep isShowingAlert in step. In the edit sub-state, confirming goes back
 * through MainUICtr's back-button handler; otherwise it hides the dialog and loads the native
 * scene.
 */
using UnityEngine;

public class UIAlertExit : MonoBehaviour {

    #region PROPERTIES

    public static UIAlertExit GetInstance
    {
        get { return alertExit; }
    }

	public UIButton btn_cancel;
	public UIButton btn_sure;
	
	private static UIAlertExit alertExit;

    public bool isShowingAlert;

	#endregion

	void Awake()
	{
        alertExit = this;

        Hide();
	}

	// Use this for initialization
	void Start()
	{
        // Enlarges both buttons' click areas to 200 by 50 regardless of their sprites.
        btn_cancel.GetComponent<BoxCollider>().size = new Vector3(200, 50, 1);

        btn_sure.GetComponent<BoxCollider>().size = new Vector3(200, 50, 1);
	}

    public void Show()
    {
        TweenAlpha.Begin(gameObject, 0.2f, 1f);
        isShowingAlert = true;
    }

    public void Hide()
    {
        isShowingAlert = false;
        TweenAlpha.Begin(gameObject, 0.2f, 0.0f);
    }

    public void OnClickCancel()
    {
        if (UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Edit)
        {
            Hide();
        }
        else
        {
            Hide();
        }
    }

    public void OnClickSureToExit()
    {
        if (UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit 
            && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Edit)
        {
            MainUICtr.GetInstance.WhenBackBtnOnClick(GameObject.Find("BackBtn"));
            Hide();
        }
        else
        {
            Hide();
            // StartCoroutine runs on this component, so disabling or destroying this GameObject
            // stops the scene load.
            StartCoroutine(MainUICtr.GetInstance.loadNativeScene());
        }
    }
}
