/*
 * Shows a fixed web page inside a sliding panel through UniWebView, with loading and error
 * overlays driven by the view's events. Init hides the web view, slides the panel in, hooks the
 * three page events and only then loads the page, so the first load's events are caught. A page
 * start shows the loading overlay and hides the view, a finish shows the view, and an error shows
 * the error overlay. The close button steps back through web history before closing; Escape closes
 * at once.
 */
using DG.Tweening;
using UnityEngine;
using FenraTo.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelAudioGuide : BaseUI
{
    private RectTransform webImage;
    private GameObject panel;
    UniWebView webView;
    GameObject lodingPanel;
    GameObject errorPanel;

    private string loadUrl = "http://audioguide.example/index.php?s=/w17/WeiSite/Wap/lists/from/preview.html&publicid=17";
    bool isOpenWeb = false;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.panel;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PanelAudioGuide;
    }

    protected override void OnClick(GameObject _listener, object _args, params object[] _params)
    {
        base.OnClick(_listener, _args, _params);
        OnClickButton(_listener);
    }

    protected override void OnStart()
    {
        base.OnStart();
        Init();
    }

    protected override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    private void Init()
    {
        webView = transform.Find("Panel/UniWebView").GetComponent<UniWebView>();
        // The view stays hidden until OnPageFinished shows it, so only the overlays are visible
        // during the first load.
        webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);

        webImage = transform.Find("Panel/WebImage").GetComponent<RectTransform>();
        panel = transform.Find("Panel").gameObject;
        panel.transform.localPosition = new Vector3(1000, 0, 0);



        lodingPanel = transform.Find("Loding").gameObject;
        errorPanel = transform.Find("Error").gameObject;
        lodingPanel.SetActive(false);
        errorPanel.SetActive(false);

        OpenPanelAnimation();

        webView.OnPageStarted += delegate (UniWebView view, string url) {

            // isOpenWeb is false on the starting page and true on any other page whose load
            // begins.
            if (url == loadUrl)
            {
                isOpenWeb = false;
            }
            else
            {
                isOpenWeb = true;
            }

            print("Loading started for url: " + url);
            lodingPanel.SetActive(true);
            errorPanel.SetActive(false);

            webView.Hide(true, UniWebViewTransitionEdge.None, 0.25f);


        };
        webView.OnPageFinished += delegate (UniWebView view, int statusCode, string url) {

            print("加载网页完成！" + url);
            lodingPanel.SetActive(false);
            errorPanel.SetActive(false);

            webView.Show(true, UniWebViewTransitionEdge.None, 0.25f);
        };

        webView.OnPageErrorReceived += delegate (UniWebView view, int error, string message) {



            lodingPanel.SetActive(false);
            errorPanel.SetActive(true);
            print("Errored.");
        };

        webView.SetToolbarDoneButtonText("关闭");
        webView.Load(loadUrl);
    }

    #region 按钮点击事件
    void OnClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnClose":
                ClosePanelAniation();
                break;

            default:
                break;
        }
    }
    #endregion

    #region 打开关闭面板动画
    void OpenPanelAnimation()
    {
        panel.GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.2f);
    }

    void ClosePanelAniation()
    {
        // While the view has history, the close button clears the cache and goes back one page.
        // Only on the first page does it close the panel, and it does so with no slide-out.
        if (webView.CanGoBack)
        {
            webView.CleanCache();
            webView.GoBack();
        }
        else
        {
            Close();
        }
    }
    #endregion
}
