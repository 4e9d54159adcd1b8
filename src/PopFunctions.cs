/*
 * Pops a child label and its sprites in with an alpha tween, then fades them out after a fixed
 * delay unless OnFinish ends them sooner. The fade-out is scheduled with Invoke by method name, so
 * each entry point cancels any pending EsayOut first to keep only one timer alive, and renaming
 * EsayOut would silently break those calls.
 */
using UnityEngine;

public class PopFunctions : MonoBehaviour
{
    bool isIn;
    //渐变的时间
    float tweenTime = 0.5f;
    /// <summary>
    /// Seconds between the start of the fade-in and the scheduled fade-out; the fade-out itself
    /// takes tweenTime * 0.5, which is 0.25 s.
    /// </summary>
    float outTime = 2.5f;
    //文字的显示状态
    bool isShow = true;
    //文本开关显示
    public void SpriteShowHide(bool isShow)
    {
        isShow = isShow;
        UISprite[] main = this.gameObject.GetComponentsInChildren<UISprite>();
        UILabel text = this.gameObject.GetComponentInChildren<UILabel>();
        foreach (UISprite sprite in main)
        {
            sprite.enabled = isShow;
        }
        text.enabled = isShow;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void OnInit()
    {
        SpriteShowHide(true);
        if (IsInvoking("EsayOut"))
        {
            CancelInvoke("EsayOut");
        }
        isIn = true;
        EsayIn();
        Invoke("EsayOut", outTime);
    }

    /// <summary>
    /// 重载初始化函数
    /// </summary>
    public void OnInit(string text)
    {
        UILabel uiText = this.gameObject.GetComponentInChildren<UILabel>();
        uiText.text = text;
        OnInit();
    }

    public void OnInit(string text, float delayTime)
    {
        UILabel uiText = this.gameObject.GetComponentInChildren<UILabel>();
        uiText.text = text;
        Invoke("OnInit", delayTime);
    }

    /// <summary>
    /// 结束函数
    /// </summary>
    public void OnFinish()
    {
        if (IsInvoking("EsayOut"))
        {
            CancelInvoke("EsayOut");
        }
        isIn = false;
        EsayOut();
    }

    /// <summary>
    /// 渐显效果
    /// </summary>
    private void EsayIn()
    {
        // Resetting alpha to 0 first makes the fade-in restart from transparent even when a
        // previous pop is still visible.
        GetComponent<UIWidget>().alpha = 0;
        TweenAlpha.Begin(gameObject, tweenTime, 1);
    }

    /// <summary>
    /// 渐隐效果
    /// </summary>
    private void EsayOut()
    {
        TweenAlpha.Begin(gameObject, tweenTime * 0.5f, 0);
    }

    void Start()
    {

    }

    void FixedUpdate()
    {

    }
}
