/*
 * Lets the user rotate this object with one finger and scale it with a two-finger pinch. Update
 * acts only when a touch is present and mouse button 0 is down, and, unless touchPositionY is 0,
 * only when the pointer is above that height. Rotating needs exactly one touch and Zoom needs at
 * least two, so only one of them acts in a given frame. Zoom keeps the previous frame's two
 * touches to measure the pinch.
 */
using UnityEngine;

/// <summary>
/// 用于放大缩小以及旋转模型
/// </summary>

public class RotatingZoomObject : MonoBehaviour
{
    
    private Touch oldTouch1;//上次触摸点1(手指1)
    private Touch oldTouch2;//上次触摸点2(手指2)

    [HeaderAttribute("启动旋转(跑马灯)")]
    public bool isRotating = true;
    [Space(10)]
    [HeaderAttribute("启动缩放")]
    public bool isZoom = true;
    [Space(10)]
    [HeaderAttribute("X轴旋转(只有跑马灯为true才有效)")]
    public bool isRotatingX = true;
    [Space(10)]
    [HeaderAttribute("Y轴旋转(只有跑马灯为true才有效)")]
    public bool isRotatingY = true;
    [Space(10)]
    [HeaderAttribute("摄像机移动Z轴的最小距离")]
    public float zoomMini = 1;
    [Space(10)]
    [HeaderAttribute("摄像机移动Z轴的最大距离")]
    public float zoomMax = 3;
    [Space(10)]
    [HeaderAttribute("屏蔽触屏操作的触屏Y轴高度")]
    public float touchPositionY = 760f;

    private void Update()
    {
        if (Input.touchCount <= 0)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            if (touchPositionY == 0)
            {
                Rotating();
                Zoom();
            }
            else
            {
                // Screen y counts pixels from the bottom, so with 760 a press at y 500 is ignored.
                if (Input.mousePosition.y > touchPositionY)
                {
                    Rotating();
                    Zoom();
                }
            }
        }
    }
    //Input.GetTouch使用说明
    // 改方法是获取设备触屏的位置
    // Input.GetTouch(0)必须是触屏个数
    //【0】可以理解为第一个触屏的位置 
    // 【1】可以理解为第二个触屏的位置 如果你指定了方法内参数1你的触屏个数必须大于等于2个如果屏幕上只出现一个触屏则会报错
    /// <summary>
    /// 模型的旋转
    /// </summary>
    private void Rotating()
    {
        //单点触摸(主控模型转动)
        if (isRotating && Input.touchCount == 1)
        {
            Touch newTouch1 = Input.GetTouch(0);
            Vector2 dir = newTouch1.deltaPosition;

            //旋转轮子支架
            if (isRotatingX)
            {
                // Drag pixels become degrees: a 10 px drag to the right turns the object 10° about
                // world down.
                transform.Rotate(Vector3.down * dir.x, Space.World);
            }
            if (isRotatingY)
            {
                transform.Rotate(Vector3.right * dir.y, Space.World);
            }
        }


    }

    /// <summary>
    /// 模型缩放
    /// </summary>
    private void Zoom()
    {
        if (isZoom && Input.touchCount >= 2)
        {

            //多点触摸，放大缩小模型
            //获取第一个点的位置（获 得位置信息）
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);
            //第二点刚开始接触屏幕， 只记录，不做处理   
            if (newTouch2.phase == TouchPhase.Began)
            {
                // A second finger that has just landed only records both positions, so the first
                // pinch frame does not compare against stale touches.
                oldTouch2 = newTouch2;
                oldTouch1 = newTouch1;
                return;
            }

            //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
            float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

            //两个距离之差，为正表示放大手势， 为负表示缩小手势
            float zoom = newDistance - oldDistance;

            //放大因子， 一个像素按 0.01倍来算(100可调整)
            float offset = zoom / 100;

            Vector3 oldLocalScale = transform.localScale;

            Vector3 newLocalScale = new Vector3(oldLocalScale.x + offset, oldLocalScale.y + offset,
                oldLocalScale.z + offset);

            // A shrink that would reach zoomMini or below is dropped rather than clamped. At scale
            // 1.2, an offset of -0.3 gives 0.9, so the scale stays 1.2. Growth is capped at
            // zoomMax.
            if (newLocalScale.x > zoomMini && newLocalScale.y > zoomMini && newLocalScale.z > zoomMini)
            {
                transform.localScale = new Vector3(Mathf.Clamp(newLocalScale.x, zoomMini, zoomMax), Mathf.Clamp(newLocalScale.y, zoomMini, zoomMax), Mathf.Clamp(newLocalScale.z, zoomMini, zoomMax));
            }

            // These are saved every pinch frame so the next distance is measured from this one.
            oldTouch1 = newTouch1;
            oldTouch2 = newTouch2;
        }
    }
}
