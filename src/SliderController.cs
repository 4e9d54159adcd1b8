/*
 * Base for components that map a slider value onto a transform. Instances join the static registry
 * AllControllers in onInit and leave it when destroyed. Subclasses override onInit to set up and
 * onUpdateValue to apply a value; the base onUpdateValue does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderController : MonoBehaviour
{
	//have to set in inspector
	public string controllType;
	public float valueFrom;
	public float valueTo;
	public float valueCurrent;

	public static List<SliderController> AllControllers = new List<SliderController>();
	public static bool hasInitAllControllers = false;

	protected float adjustValue=0f;
	protected bool isReverseProcess=false;

	//init
	public static void InitAllControllers()
	{
		AllControllers.Clear();

		SliderController[] allScr = FindObjectsOfType(typeof(SliderController)) as SliderController[];

		foreach (SliderController scr in allScr) {
			AllControllers.Add(scr);
			Debug.Log ("InitAllControllers--" + scr.name);
		}
	}

	#region destroy

	//when change scenes, need to clear.

	public virtual void onInit(float _value)
	{
		valueCurrent = _value;

		if (valueFrom > valueTo) //set reverse, or not
		{
			// The span is taken only while adjustValue is still 0, so later calls keep the first
			// span even if valueFrom or valueTo change; e.g. from 315 to 225 gives 90 with
			// isReverseProcess true.
			if (adjustValue == 0)
			{
				adjustValue = valueFrom - valueTo;
			}
			isReverseProcess = true;
		}
		else
		{
			if (adjustValue == 0)
			{
				adjustValue = valueTo - valueFrom;
			}
			isReverseProcess = false;
		}

        AddToAllControllers();
	}

    public void AddToAllControllers()
    {
        if (!AllControllers.Contains(this))
        {
            AllControllers.Add(this);
        }
    }

	public void onDestroy()
	{
		if (AllControllers.Contains (this))
		{
			AllControllers.Remove(this);
		}
	}

    void OnDestroy()
    {
        onDestroy();
    }

	#endregion

	public virtual void onUpdateValue(float _value)
	{
	}
}
