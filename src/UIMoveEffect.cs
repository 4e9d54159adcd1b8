/*
 * Slides a GameObject out to posOut, calls the ChangeUIWhenOut handler while it is away, then
 * slides it back to posIn, using TweenPosition on its local position. GetEffect attaches the
 * component or returns the one already there. The six-argument OnInitEffect sets the positions,
 * timings, handler and tag before starting. RemoveEffect destroys the effect and its tween and
 * snaps the object to a given position. With the default timings a run takes 0.5 + 0.3 + 0.3 = 1.1
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class UIMoveEffect : MonoBehaviour
{
    public delegate void UIMoveEffectFunction(UIMoveEffect _currentEffect);
    public event UIMoveEffectFunction ChangeUIWhenOut;

    public bool isTweening = false;

    public Vector3 posOut = Vector3.zero;
    public Vector3 posIn = Vector3.zero;
    public float tweenTime = 0.3f;
    public float delayTime = 0.5f;
    /// <summary>
    /// This field hides Component.tag, so setting it does not change the GameObject's tag.
    /// </summary>
    public string tag = string.Empty;

    public GameObject targetObj;

    public const int Move_Left = 0;
    public const int Move_Right = 1;
    void Awake()
    {
        // Runs as GetEffect adds the component, before any OnInitEffect sets its own posOut.
        posOut = new Vector3(-852f, 0f);
    }

    public static UIMoveEffect GetEffect(GameObject _target)
    {
        if (_target == null)
        {
            return null;
        }

        UIMoveEffect effect = _target.GetComponent<UIMoveEffect>();
        if (effect != null)
        {
            return effect;
        }

        effect = _target.AddComponent<UIMoveEffect>();
        return effect;
    }

    public static void RemoveEffect(GameObject _target,Vector3 _resetPos)
    {
        if (_target == null)
        {
            return;
        }

        UIMoveEffect effect = _target.GetComponent<UIMoveEffect>();
        if (effect != null)
        {
            Destroy(effect);
        }

        TweenPosition tween = _target.GetComponent<TweenPosition>();
        if (tween != null)
        {
            Destroy(tween);
        }

        _target.transform.localPosition = _resetPos;
    }

    public void OnInitEffect()
    {
        StartCoroutine(StartProcess());
    }

    public void OnInitEffect(UIMoveEffectFunction _func, string _tag, float _delayTime, Vector3 _posIn, Vector3 _posOut,float _tweenTime)
    {
        delayTime = _delayTime;
        posIn = _posIn;
        tweenTime = _tweenTime;
        posOut = _posOut;
        // Assignment inside the class replaces every handler already subscribed instead of adding
        // one.
        ChangeUIWhenOut = _func;
        tag = _tag;
        targetObj = gameObject;
        OnInitEffect();
    }

    IEnumerator StartProcess()
    {
        // While a run is in progress, further calls do nothing.
        if (this.isTweening)
        {
            yield break;
        }

        this.isTweening = true;

        yield return new WaitForSeconds(this.delayTime);
        TweenPosition.Begin(gameObject, this.tweenTime, posOut);

        yield return new WaitForSeconds(this.tweenTime);
        // Runs after the out tween has had tweenTime to finish, so the handler acts while the
        // object is at the out position.
        if (this.ChangeUIWhenOut != null)
        {
            this.ChangeUIWhenOut(this);
        }

        TweenPosition.Begin(gameObject, this.tweenTime, posIn);

        yield return new WaitForSeconds(this.tweenTime);
        this.isTweening = false;
    }

    public void ResetTargetObjPosition()
    {
        // targetObj is set only by the six-argument OnInitEffect or from outside the class.
        targetObj.transform.localPosition = posIn;
    }

    public void SetTargetObjMiddlePosition()
    {
        // This is posOut negated, the mirror of the out position; the default posOut gives (852,
        // 0, 0).
        targetObj.transform.localPosition = -1f * posOut;
    }

}
