/*
 * Turns two objects with a one-finger drag. Horizontal movement spins horizont about the world
 * down axis, vertical movement tilts vertical about the world right axis, and direction chooses
 * which of them respond.
 */
using UnityEngine;

public class Rotating : MonoBehaviour
{
    //横向旋转体  Example：转盘模型
    public GameObject horizont;

    //纵向旋转体 Example：三角支架
    public GameObject vertical;

    public EnumRotatingDirection direction = EnumRotatingDirection.All;

    private Touch oldTouch1;//上次触摸点1(手指1)

    private float speed = 1f;

    void Update()
    {
        RotatingModel();
    }

    private void RotatingModel()
    {
        // With no finger, or with two or more, nothing rotates.
        if (Input.touchCount == 1)
        {
            Touch newTouch1 = Input.GetTouch(0);
            // deltaPosition is the pixels moved since the last frame, used directly as degrees: a
            // 10-pixel drag to the right turns horizont 10° about world down.
            Vector2 dir = newTouch1.deltaPosition;
            //旋转表盘
            if (direction == EnumRotatingDirection.All)
            {
                horizont.transform.Rotate(Vector3.down * dir.x, Space.World);
                vertical.transform.Rotate(Vector3.right * dir.y, Space.World);
            }
            //旋转中间轮子
            else if (direction == EnumRotatingDirection.Horizont)
            {
                horizont.transform.Rotate(Vector3.down * dir.x, Space.World);
            }
            //旋转轮子支架
            else if (direction == EnumRotatingDirection.Vertical)
            {
                vertical.transform.Rotate(Vector3.right * dir.y, Space.World);
            }
        }
    }


    public enum EnumRotatingDirection
    {
        //XY轴都可进行旋转
        All,
        //只能沿X轴旋转
        Horizont,
        //只能沿Y轴旋转
        Vertical,
    }
}
