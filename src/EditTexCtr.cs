using UnityEngine;

// The photo being edited: the surface shows the confirmed composite, which the eraser and filters work on.
public class EditTexCtr : MonoBehaviour
{
	private static EditTexCtr _edittexctr;
	public static EditTexCtr GetInstance
	{
		get { return _edittexctr; }
	}

	public UITexture _editTexSurface;

	void Awake()
	{
		_edittexctr = this;
	}

	// Edit starts: the composite taken by Next (texList[1]) goes on the surface, and the eraser takes its writable copy.
	public void initEditTex()
	{
		_editTexSurface.mainTexture = CCameraController.GetInstance.GetComponent<CaptureScreen>().texList[1];
		if (EraserTool.GetInstance != null)
			EraserTool.GetInstance.ResetTexture();
	}

	// Back from Edit: the surface lets go of the photo so it can be freed; texList keeps its textures for the next shot.
	public void destroyEditTex()
	{
		_editTexSurface.mainTexture = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
