/*
 * Maps a 0..1 slider into 0.2-wide bands as quality levels; for example 0.45 gives level 2 and 1.0
 * gives 5.
 */
using UnityEngine;

public class TestLight : MonoBehaviour {
	public UISlider slider;

	public void OnChangeLevel (float _value) {
		float ratioEvery = 0.2f;
		int level = Mathf.FloorToInt(_value / ratioEvery);					
		
		if (level !=  QualitySettings.GetQualityLevel ()) {
			Debug.Log(level);
			QualitySettings.SetQualityLevel (level, false);
		}
		
	}
}
