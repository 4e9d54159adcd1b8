/*
 * Shows a marker made of this object's child renderers above a chosen target and keeps it there.
 * Awake stores the instance in a static field and hides the marker. SelectEffectInit then shows
 * it, records the target, puts this object and all its children on the "jiantou" layer and turns
 * following on. Each FixedUpdate then places the marker above the target's Collider. If the target
 * is destroyed or has no Collider, SelectEffectTurnOff clears the state and hides the marker.
 * isRendering mirrors the last show or hide call.
 */
using UnityEngine;

/**
 * @class CEffectObject
 * @brief 附加在Hightlight组件上, 设置组件渲染, 渲染层设置, 跟随物体显示亮度增强效果
 */
public class CEffectObject : MonoBehaviour 
{
    /// <summary>
    /// Returns the instance whose Awake ran last, or null before any Awake has run.
    /// </summary>
    public static CEffectObject GetInstance
    {
        get { return s_effectObj; }   
    }
    private static CEffectObject s_effectObj;
    public GameObject followObj;
    /// <summary>
    /// Gates FixedUpdate. Only SelectEffectInit sets it, and SelectEffectTurnOff clears it.
    /// </summary>
    bool isFollow = false;
    public bool isRendering = true;
    void Awake()
    {
        s_effectObj = this;
        // Hiding the marker here means it stays invisible until SelectEffectInit is called.
        SelectEffectTurnOff();
    }
    void FixedUpdate()
    {
        if(isFollow)
        {
            SelectEffectUpdate();
        }		     
    }
    //-------------------------------------------------------------------------------------
    // player select effect
    /**
     * @brief 开启选取显示添加允许, 指定物体成为当前显示效果传递物体
     * @param [in] _followObj 需要跟踪的物体
     */
    public void SelectEffectInit(GameObject _followObj)
    {
        Debug.Log("SelectEffectInit");
        // A null target returns before anything changes, so any target already being followed
        // keeps its marker.
        if (_followObj == null) return;
        ShowHideFollowObj(true);
        followObj = _followObj;
        isFollow = true;
        SetObjectLayer("jiantou");
    }
    /**
     * @brief 选取物体的显示效果跟随方法
     */
    void SelectEffectUpdate()
    {
        // Unity's overloaded == also reports a destroyed GameObject as null, so destroying the
        // target turns the effect off.
        if (followObj == null)
        {
            SelectEffectTurnOff();
            return;
        }
        Collider followObj_col = followObj.GetComponent<Collider>();
        if (followObj_col == true)
        {
            Vector3 centerPos = followObj_col.bounds.center;
            Vector3 cameraUpDir = Camera.main.transform.TransformDirection(Vector3.up);
            Vector3 cameraDir = Camera.main.transform.TransformDirection(-Camera.main.transform.forward);
            float[] dis = new float[3] { followObj_col.bounds.extents.x, followObj_col.bounds.extents.y, followObj_col.bounds.extents.z };
            float maxExtents = Mathf.Max(dis);
            // The marker sits one extents-magnitude above the bounds center, along the camera's up
            // axis. With extents (1, 2, 2), the magnitude is 3, so the marker sits 3 units above
            // the center. Setting transform.up then turns the marker's up axis to point away from
            // the object.
            transform.position = centerPos + cameraUpDir * followObj_col.bounds.extents.magnitude ;
            transform.up = transform.position - centerPos;
        }
        else
        {
            SelectEffectTurnOff();
            return;
        }
        
    }
    /**
     * @brief 指示关闭选取显示效果
     */
    public void SelectEffectTurnOff()
    {
        Debug.Log("SelectEffectTurnOff");
        isFollow = false;
        followObj = null;
        ShowHideFollowObj(false);
    }
    /**
     * @brief 通过显示效果跟随物体是否使用选取显示效果的状态值显示或者隐藏显示效果
     * @param [in] isShow 显示or隐藏
     */
    public void ShowHideFollowObj(bool isShow)
    {
        Renderer[] obj_r = gameObject.GetComponentsInChildren<Renderer>();
        foreach(Renderer r in obj_r)
        {
            r.enabled = isShow;
        }
        isRendering = isShow;
    }
    //-------------------------------------------------------------------------------
    private void SetObjectLayer(string layerName)
    {
        int layerIndex = LayerMask.NameToLayer(layerName);
        SetObjectLayer(layerIndex);
    }
    private void SetObjectLayer(int layerIndex)
    {
        Transform[] objs = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in objs)
        {
            t.gameObject.layer = layerIndex;
        }
    }

}
