using UnityEngine;

// The navigation state: the step (Capture, Edit, Submit) and the panel open in it. Back, Next, the back key and the
// touch tools branch on it; every change comes through SetUIState, which also shows Next where it leads on.
public class UIStateCtr : MonoBehaviour
{
	public enum UIState
	{
		Capture,
		Edit,
		Submit,
	}

	public enum UISubState
	{
		Capture,
		ModelChoose,
		ModelCtr,
		LightCtr,
		Filter,
		Edit,
		Beauty,
		Eraser,
		Stamp,
		Bubble,
		Submit,
	}

	private static UIStateCtr _uistatectr;
	public static UIStateCtr GetInstance
	{
		get { return _uistatectr; }
	}

	public UIState _uiState = UIState.Capture;
	public UISubState _uiSubState = UISubState.Capture;

	void Awake()
	{
		_uistatectr = this;
	}

	public void SetUIState(UIState _state, UISubState _subState)
	{
		_uiState = _state;
		_uiSubState = _subState;
		Debug.Log("SetUIState: " + _state + " / " + _subState);
		ShowNextBtn();
	}

	// Next (hidden by MainUICtr.Start) shows in Capture once a photo is held, in Edit and in Submit, and hides while a
	// panel is open over the step.
	void ShowNextBtn()
	{
		MainUICtr ui = MainUICtr.GetInstance;
		if (ui == null || ui._nextBtn == null)
			return;
		bool show = (_uiState == UIState.Capture && ui._captureState && (_uiSubState == UISubState.Capture || _uiSubState == UISubState.ModelCtr))
			|| (_uiState == UIState.Edit && _uiSubState == UISubState.Edit)
			|| _uiState == UIState.Submit;
		ui._nextBtn.GetComponent<UIWidget>().enabled = show;
	}
}
