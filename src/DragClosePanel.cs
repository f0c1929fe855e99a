/*
 * Lets the user swipe a panel to the right to close it. While the left button or touch is held, it
 * picks a direction once per press, slides dragTarget horizontally and disables scrollRect. On
 * release it either reports closePanel's name to UserModel under DragClosePanelName or tweens the
 * target back to x = 0. Update and Move share lastDragX and lastDragy, so deltas are measured from
 * the press point until movement starts and per frame after that. Once isClosePanel is set, Update
 * does nothing more.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 拖拽关闭界面脚本
/// 注意：
/// 1.拖拽目标画布（dragTarget）的坐标应该设置在靠左位置。
/// 2.关闭界面放在拖拽目标画布下层。
/// </summary>
public class DragClosePanel : MonoBehaviour
{

    public enum EnumDragDirection
    {
        None,
        Horizont,//横向
        Vertical,//竖向
    }

    private UserModel mUserModel;

    /// <summary>
    /// X偏移量
    /// </summary>
    private float dragX;
    /// <summary>
    /// Y偏移量
    /// </summary>
    private float dragY;
    /// <summary>
    /// 上次X位置
    /// </summary>
    private float lastDragX;
    /// <summary>
    /// y上次Y位置
    /// </summary>
    private float lastDragy;
    /// <summary>
    /// to允许移动的方向
    /// </summary>
    private EnumDragDirection direction;
    /// <summary>
    /// 是否移动
    /// </summary>
    private bool isMove;
    /// <summary>
    /// 鼠标按下去到现在的时间
    /// </summary>
    private float dragTime;
    /// <summary>
    /// 鼠标按下开始时间
    /// </summary>
    private float stratTime;
    /// <summary>
    /// 横向拖拽的距离
    /// </summary>
    private float moveHorizontPs;

    /// <summary>
    /// 拖拽目标
    /// </summary>
    public GameObject dragTarget;
    /// <summary>
    /// 内容目标如果是Scroll（内容目标和拖拽目标画布两个只能有一个是Scroll，因为两个下来一点拖不动。）
    /// 注意：内容目标不能为空
    /// </summary>
    public ScrollRect scrollRect;
    /// <summary>
    /// 关闭的面板
    /// 注意：内容目标和关闭的面板是两个不同的东西
    /// </summary>
    public GameObject closePanel;

    /// <summary>
    /// 是否关闭面板
    /// </summary>
    public bool isClosePanel;

    /// <summary>
    /// delayDragTime is the hold time before a direction is chosen. delicacy divides horizontal
    /// movement, so the panel moves at two thirds of the pointer's speed.
    /// </summary>
    private float delayDragTime = 0.1f;
    private float delicacy = 1.5f;

    private void Start()
    {
        mUserModel = FenraTo.UI.ModelMgr.Instance.GetModel<UserModel>();
    }

    // Update is called once per frame
    void Update()
    {
        // Once closing has been triggered, all input is ignored until isClosePanel is cleared.
        if (isClosePanel)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A new press clears the accumulated horizontal distance and starts the delay timer
            // from this point.
            moveHorizontPs = 0;
            stratTime = Time.time;
            lastDragX = Input.mousePosition.x;
            lastDragy = Input.mousePosition.y;
        }
        else if (Input.GetMouseButton(0))
        {
            dragTime = Time.time - stratTime;
            dragX = Input.mousePosition.x - lastDragX;
            dragY = Input.mousePosition.y - lastDragy;
            // Only the vertical magnitude is kept. dragX keeps its sign, so a leftward drag can
            // never be chosen as horizontal.
            if (dragY < 0)
            {
                dragY = -dragY;
            }

            if (dragTime >= delayDragTime)
            {
                // Near-still movement (dx and |dy| both at most 1) restarts the delay, so a
                // resting finger does not start a drag. A leftward motion with little vertical
                // change also lands here.
                if (dragX <= 1 && dragY <= 1)
                {
                    dragTime = 0;
                    stratTime = Time.time;
                    return;
                }

                // The direction is locked for the rest of the press. A rightward delta larger than
                // the vertical one counts as horizontal; anything else counts as vertical.
                if (!isMove)
                {
                    if (dragX > dragY)
                    {
                        direction = EnumDragDirection.Horizont;
                    }
                    else
                    {
                        direction = EnumDragDirection.Vertical;
                    }
                }
                isMove = true;
            }

            if (isMove)
            {
                Move(direction, dragX, dragY);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            dragTime = 0;
            stratTime = 0;
            direction = EnumDragDirection.None;
            isMove = false;
            if (scrollRect != null)
            {
                scrollRect.enabled = true;
            }

            // Closes only if the summed horizontal delta over the press exceeds 350. A 400-unit
            // swipe moves the panel about 267 units and closes it; a 300-unit swipe springs back.
            if (moveHorizontPs > 350)
            {
                //关闭画布
                isClosePanel = true;
                if (closePanel != null)
                {
                    mUserModel.UpdateValue(Names.DragClosePanelName, closePanel.name);
                }
            }
            else
            {
                Restoration();
            }
        }
    }

    /// <summary>
    /// Move resets the last position on every call, so later x and y values are per-frame deltas.
    /// </summary>
    private void Move(EnumDragDirection enumDragDirection, float x, float y)
    {
        lastDragX = Input.mousePosition.x;
        lastDragy = Input.mousePosition.y;

        if(dragTarget == null)
        {
            Debug.LogWarning("拖拽失败！ 目标为空！");
            return;
        }

        Vector3 mLocalPosition = dragTarget.transform.localPosition;
        if (enumDragDirection == EnumDragDirection.Horizont)
        {
            //缓动
            dragTarget.transform.localPosition = new Vector3(mLocalPosition.x + x / delicacy, mLocalPosition.y, 0);
            // The raw delta, not the scaled one, is summed for the close threshold.
            moveHorizontPs += x;
            // Clamps the panel so it cannot be dragged left of its origin.
            if(dragTarget.transform.localPosition.x < 0)
            {
                dragTarget.transform.localPosition = new Vector3(0, mLocalPosition.y, 0);
            }
            if (scrollRect != null)
            {
                scrollRect.enabled = false;
            }
        }
        else if (enumDragDirection == EnumDragDirection.Vertical)
        {
            // A vertical gesture hands input back to the scroll view.
            if (scrollRect != null)
            {
                scrollRect.enabled = true;
            }
        }
    }

    private void Restoration()
    {
        if (dragTarget == null)
        {
            return;
        }
        // Tweens the panel back to x = 0 over 0.3 seconds.
        dragTarget.transform.DOLocalMoveX(0, 0.3f);
    }
}
