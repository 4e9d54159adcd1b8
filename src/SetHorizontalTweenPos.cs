/*
 * Keeps this object's TweenPosition horizontal by copying the current local y into the tween's
 * from and to values. ModelItemScrollView does this once in Awake, while ModelGroupScrollView
 * repeats it every frame for as long as its y is non-zero.
 */
using UnityEngine;

public class SetHorizontalTweenPos : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void Awake () {
		if(gameObject.name.Equals("ModelItemScrollView")){
			float _y = transform.localPosition.y;

			gameObject.GetComponent<TweenPosition>().from.y = _y;
			gameObject.GetComponent<TweenPosition>().to.y = _y;
		}
	}

	// Update is called once per frame
	void Update () {
		if(gameObject.name.Equals("ModelGroupScrollView")){
			if(transform.localPosition.y != 0)
			{

				float _y = transform.localPosition.y;

				gameObject.GetComponent<TweenPosition>().from.y = _y;
				gameObject.GetComponent<TweenPosition>().to.y = _y;
			}
		}
	}
}
