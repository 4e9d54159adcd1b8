/*
 * When an item in a scrolling list is clicked, springs the list so that the item sits inside the
 * visible area with a margin. OnClickItem finds the nearest ScrollViewClickAdjust above the item
 * and calls SetMove. On its first call SetMove finds the camera named uiCamera and the view rect.
 * It then reads the first and last item positions and computes left and right limits in the list's
 * local space. Finally it starts a SpringPanel toward whichever limit the item is past. Items are
 * read as children of the list's first child.
 */
using UnityEngine;

public class ScrollViewClickAdjust : MonoBehaviour
{
    public float cellWidth = 158f;
    /// <summary>
    /// Margins are measured in cells: an inner item must stay 0.7 cells inside the view, plus the
    /// per-side extras below.
    /// </summary>
    public float cellWidthFromBoundary = 0.7f;
    public float offset_Left_cellWidthFromBoundary = 0f;
    public float offset_Right_cellWidthFromBoundary = 0f;

    //search auto 
    public Camera relativeCamera;
    public Transform scrollViewFather;
    private Vector3 targetPos_Left;
    private Vector3 targetPos_Right;
    private Rect rect;

    //search info
    public Vector3 FirstLocalPos = Vector3.zero;
    public Vector3 LastLocalPos = Vector3.zero;
    private bool hasInit = false;

    void Start()
    {

    }

    static public void OnClickItem(Transform _clickedItem)
    {
        ScrollViewClickAdjust scrollViewClickAdjust = _clickedItem.GetComponentInParent<ScrollViewClickAdjust>();
        if (scrollViewClickAdjust != null)
        {
            scrollViewClickAdjust.SetMove( _clickedItem);
        }
    }

    private void OnInit()
    {
        scrollViewFather = gameObject.transform;
        // Runs only on the first SetMove; GameObject.Find only returns an active object named
        // uiCamera.
        relativeCamera = GameObject.Find("uiCamera").GetComponent<Camera>();
        rect = CaptureScreen.CaculateCameraViewRect();
    }

    private void FindBothEndPosition()
    {
        if (scrollViewFather.childCount > 0 && scrollViewFather.GetChild(0).childCount > 0)
        {
            Transform gridObj = scrollViewFather.GetChild(0);
            // These positions are re-read on every click, so items added or reordered since the
            // last click are taken into account.
            FirstLocalPos = gridObj.GetChild(0).localPosition;
            LastLocalPos = gridObj.GetChild(gridObj.childCount - 1).localPosition;
            Debug.Log(" gridObj.GetChild(0) = "+ gridObj.GetChild(0).name);
            Debug.Log(" gridObj.GetChild(gridObj.childCount-1) = " + gridObj.GetChild(gridObj.childCount - 1).name);
        }
        else
        {
            // With no items, the previous First and Last positions stay in use.
            Debug.LogError("scrollViewFather.childCount=0 || scrollViewFather.GetChild(0).childCount=0");
        }
    }

    private void UpdateTargetPos(float _offset)
    {
        // The list's viewport y and depth are reused, so both edge points lie at the list's own
        // height and distance from the camera.
        Vector3 cameraPoint = relativeCamera.WorldToViewportPoint(scrollViewFather.position);
        // rect.x is divided by Screen.width, so the rect's x and width are read as pixels and
        // turned into viewport fractions.
        targetPos_Left = new Vector3(rect.x / Screen.width, cameraPoint.y, cameraPoint.z);
        targetPos_Left = relativeCamera.ViewportToWorldPoint(targetPos_Left);
        targetPos_Left = scrollViewFather.InverseTransformPoint(targetPos_Left);
        // Worked example: with cellWidth 158, an inner item gets a 110.6 margin (0.7 × 158), and a
        // first or last item gets 79 (0.5 × 158).
        targetPos_Left.x += _offset + offset_Left_cellWidthFromBoundary * cellWidth;

        targetPos_Right = new Vector3((rect.x + rect.width) / Screen.width, cameraPoint.y, cameraPoint.z);
        targetPos_Right = relativeCamera.ViewportToWorldPoint(targetPos_Right);
        targetPos_Right = scrollViewFather.InverseTransformPoint(targetPos_Right);
        targetPos_Right.x -= _offset + offset_Right_cellWidthFromBoundary * cellWidth;
    }

    public void SetMove(Transform _clickedItem)
    {
        if (!hasInit)
        {
            OnInit();
            hasInit =true;
        }

        FindBothEndPosition();

        // End items are recognised by exact equality of their x with the first or last item's x.
        if (_clickedItem.localPosition.x == FirstLocalPos.x || _clickedItem.localPosition.x == LastLocalPos.x)
        {
            UpdateTargetPos(0.5f * cellWidth);
        }
        else
        {
            UpdateTargetPos(cellWidthFromBoundary * cellWidth);
        }

        // An item already between the two limits causes no movement.
        if ( _clickedItem.localPosition.x <= targetPos_Right.x && _clickedItem.localPosition.x >= targetPos_Left.x)
        {

        }
        else
        {
            if (_clickedItem.localPosition.x > targetPos_Right.x)
            {
                // Shifting the list by this gap puts the item exactly on the right limit;
                // SpringPanel eases it there with strength 8.
                Vector3 deltaPos = targetPos_Right - _clickedItem.localPosition;
                SpringPanel.Begin(scrollViewFather.gameObject, scrollViewFather.localPosition + deltaPos, 8f);
            }
            else if (_clickedItem.localPosition.x < targetPos_Left.x)
            {
                Vector3 deltaPos = targetPos_Left - _clickedItem.localPosition;
                SpringPanel.Begin(scrollViewFather.gameObject, scrollViewFather.localPosition + deltaPos, 8f);
                Debug.Log("deltaPos = " + deltaPos);
            }
        }
    }

    void Update()
    {

    }
}
