/*
 * Horizontal page swiper driven by mouse or single-touch input. Start widens the page width for
 * screens wider than 720:1280, sizes each page and lays the pages side by side. A press in the
 * upper half of the screen starts a drag that nudges all pages. On release, GetMovePage steps the
 * current page if the drag passed 100 pixels, and every page tweens to its slot. The same step
 * recolours the page dots, updates the share image name and hides the hint.
 */
using DG.Tweening;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.UI;

public class PageView : MonoBehaviour {
    private UserModel mUserModel;

    public GameObject hint;

    public Image[] pages;
    private int nowPage = 0;
    public string[] shareImageName;
    public GameObject[] pageNumber;

    private bool isMove;
    private float mousex;
    private float mouseDragDistance;

    /// <summary>
    /// The screen size is read when the component is created, not when Start runs.
    /// </summary>
    private int width = Screen.width;
    private int height = Screen.height;
    private int designWidth = 720;
    private int designHeight = 1280;

    private float delicacy = 20f;
    private Color showPageColor = Color.red;

    void Start()
    {
        mUserModel = ModelMgr.Instance.GetModel<UserModel>();

        for (int i = 0; i < pages.Length; i++)
        {
            // Example: on 1080x1800 the ratio r2 is 0.6, which is above r1 of 0.5625, so
            // designWidth becomes floor(1280 * 0.6) = 768. On 1080x1920 the ratios match and the
            // width stays 720.
            float r1 = (float)designWidth / designHeight;
            float r2 = (float)width / height;
            if (r1 < r2)
            {
                designWidth = Mathf.FloorToInt(designHeight * r2);
            }
            RectTransform rt = pages[i].transform.GetComponent<RectTransform>();
            if (rt != null)
            {
                rt.sizeDelta = new Vector2(designWidth, rt.sizeDelta.y);
            }
            pages[i].transform.localPosition = new Vector3(i * designWidth, pages[i].transform.localPosition.y, 0);
        }
        SetPageNumbe(nowPage);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousex = Input.mousePosition.x;
            mouseDragDistance = 0;
            // Only presses in the upper half start a drag; Unity measures mouse y from the bottom
            // of the screen.
            if (Input.mousePosition.y>=Screen.height/2)
            {
                isMove = true;
            }
        }
        if (!isMove)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            // This is the total offset from the press point, not the per-frame change. Each frame
            // adds it divided by 20 to every page, so holding 200 px to the right moves the pages
            // 10 units per frame.
            mouseDragDistance = Input.mousePosition.x - mousex;
            for (int i = 0; i < pages.Length; i++)
            {
                Vector3 pos = pages[i].transform.localPosition;
                pages[i].transform.localPosition = new Vector3(pos.x + mouseDragDistance / delicacy, pos.y, 0);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            int showPage = GetMovePage(mouseDragDistance);
            for (int i = 0; i < pages.Length; i++)
            {
                // Page i goes to (i - showPage) * designWidth, so the shown page lands at 0. For
                // example, page 3 with showPage 1 sits at 2 * 720 = 1440.
                float movenum = (i - showPage) * designWidth;
                pages[i].transform.DOLocalMoveX(movenum, 0.3f);
            }

            mousex = 0;
            mouseDragDistance = 0;
            isMove = false;
        }
    }

    /// <summary>
    /// 获取页面
    /// </summary>
    /// <param name="dragDistance"></param>
    /// <returns></returns>
    private int GetMovePage(float dragDistance)
    {
        // A leftward drag of 100 px or more advances and a rightward one goes back, both clamped
        // to the range 0 to pages.Length - 1. Shorter drags keep the current page.
        if (dragDistance <= -100)
        {
            if (nowPage >= pages.Length - 1)
            {
                nowPage = pages.Length - 1;
            }
            else
            {
                nowPage++;
            }
        }
        else if (dragDistance >= 100)
        {
            if (nowPage <= 0)
            {
                nowPage = 0;
            }
            else
            {
                nowPage--;
            }
        }

        SetPageNumbe(nowPage);
        // 设置截屏名称用于分享
        mUserModel.ShareImagesName = shareImageName[nowPage];
        // 隐藏提示
        hint.SetActive(false);
        return nowPage;
    }

    /// <summary>
    /// 设置翻页样式
    /// </summary>
    private void SetPageNumbe(int index)
    {
        for (int i = 0; i < pageNumber.Length; i++)
        {
            if (index == i)
            {
                pageNumber[i].GetComponent<Image>().color = showPageColor;
            }
            else
            {
                pageNumber[i].GetComponent<Image>().color = Color.grey;
            }
        }
    }
 
}
