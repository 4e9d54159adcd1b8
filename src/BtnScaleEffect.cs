/*
 * Pulses a GameObject between scale 1 and 1.1 after a delay, and sets its UIButton's default color
 * to ColorCtr's highlight color when the pulsing starts. AddEffect attaches the component or
 * returns the one already there, and OnInitEffect starts the coroutine. RemoveEffect destroys the
 * component and any TweenScale, then restores the unhighlighted color and unit scale. With the
 * default fields a run lasts 0.5 + 10 × 2 × 0.225 = 5 seconds.
 */
using UnityEngine;
using System.Collections;

public class BtnScaleEffect : MonoBehaviour
{
    private float delayTime = 0.5f;
    private int tweenCount = 10;
    private float tweenTime = 0.225f;
    /// <summary>
    /// Set for the length of a run, so a second OnInitEffect during that run is ignored.
    /// </summary>
    private bool isBtnEffectContinue = false;

    public static BtnScaleEffect AddEffect(GameObject _target)
    {
        if (_target == null)
        {
            return null;
        }

        BtnScaleEffect effet = _target.GetComponent<BtnScaleEffect>();
        if (effet != null)
        {
            return effet;
        }

        effet = _target.AddComponent<BtnScaleEffect>();
        return effet;
    }

    public static void RemoveEffect(GameObject _target)
    {
        if (_target == null)
        {
            return;
        }

        BtnScaleEffect effet = _target.GetComponent<BtnScaleEffect>();
        if (effet != null)
        {
            // Destroying the component also stops the coroutine it started, so no further pulse
            // tweens are begun.
            Destroy(effet);
        }

        TweenScale tween = _target.GetComponent<TweenScale>();
        if (tween != null)
        {
            Destroy(tween);
        }

        if (_target.GetComponent<UIButton>())
        {
            _target.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        }
        _target.transform.localScale = Vector3.one;
    }

    public void OnInitEffect()
    {
        StartCoroutine(ScaleLargeSmale(tweenTime, tweenCount,delayTime));
    }

    /// <summary>
    /// The arguments are stored in the fields, so later parameterless calls reuse them. If a run is
    /// already going, the new values are kept but no new run starts.
    /// </summary>
    public void OnInitEffect(float _delayTime,int _tweenCount,float _tweenTime)
    {
        delayTime = _delayTime;
        tweenTime = _tweenTime;
        tweenCount = _tweenCount;
        OnInitEffect();
    }

    private IEnumerator ScaleLargeSmale(float tweenTime, int tweenCount, float delayTime)
    {
        if (isBtnEffectContinue)
        {
            yield break;
        }
        isBtnEffectContinue = true;

        yield return new WaitForSeconds(delayTime);

        if (gameObject.GetComponent<UIButton>())
        {
            gameObject.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
        }
        for (int i = 0; i < tweenCount; ++i)
        {
            // Each cycle grows for tweenTime and then shrinks for tweenTime, and waits out each
            // tween before starting the next one.
            TweenScale.Begin(gameObject, tweenTime, new Vector3(1.1f, 1.1f, 1.1f));
            yield return new WaitForSeconds(tweenTime);

            TweenScale.Begin(gameObject, tweenTime, new Vector3(1f, 1f, 1f));
            yield return new WaitForSeconds(tweenTime);
        }

        // The highlight color is left in place here; only RemoveEffect sets it back.
        isBtnEffectContinue = false;
    }
}
