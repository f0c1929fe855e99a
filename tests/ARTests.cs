/*
 * xUnit tests that drive the AR half of the app from its start screen. Each builds on AppTest,
 * whose constructor resets the Player and starts the scenes, so every test begins fresh. A test
 * enters scanning with GoToAR, feeds Player commands through Run (wait, click, touch, see, pinch,
 * drag, scroll, key, net) and then checks the live object tree by path, local positions, texts and
 * the log lines gathered in UnityEngine.Debug.lines. Camera calls and shared content are checked
 * only through those log lines.
 */
using System.IO;
using System.Linq;
using cn.sharesdk.unity3d;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// <summary>
/// The AR side, from the program's start.
/// </summary>
public class ARTests : AppTest
{
    /// <summary>
    /// Latest log line that starts with CameraDevice.Start or CameraDevice.Stop, so a test learns
    /// which of the two came last; FindLast gives null when neither was logged.
    /// </summary>
    private static string LastCameraCall()
    {
        return UnityEngine.Debug.lines.FindLast(l => l.StartsWith("CameraDevice.Start") || l.StartsWith("CameraDevice.Stop"));
    }

    /// <summary>
    /// Latest log line beginning with "{", the JSON the sharing tests search with Contains; null
    /// when there is none.
    /// </summary>
    private static string LastJson()
    {
        return UnityEngine.Debug.lines.FindLast(l => l.StartsWith("{"));
    }

    /// <summary>
    /// Timed tips: 1 + 29.5 = 30.5 seconds after entering, Tips shows in place of Title, and 10
    /// seconds later, at 40.5, they swap back.
    /// </summary>
    [Fact]
    public void ArSceneScansShowsTipsFocusesAndCloses()
    {
        GoToAR();
        Assert.Equal("CameraDevice.Start", LastCameraCall());
        // Scan line position before any time passes, compared after one second to show that it
        // moves.
        Vector3 scan = PositionOf("Scan/lin");
        Run("wait 1");
        Assert.NotEqual(scan, PositionOf("Scan/lin"));
        Run("wait 29.5");
        Assert.True(Open("SceneAR(Clone)/Panel/Tips"));
        Assert.False(Open("SceneAR(Clone)/Panel/Title"));
        Run("wait 10");
        Assert.False(Open("SceneAR(Clone)/Panel/Tips"));
        Assert.True(Open("SceneAR(Clone)/Panel/Title"));
        // A touch at screen point (360, 640) must ask the camera for a triggered autofocus, seen
        // only in the log.
        Run("touch 360 640");
        Assert.True(Logged("CameraDevice.SetFocusMode FOCUS_MODE_TRIGGERAUTO"));
        Run("click BtnList");
        Assert.True(Open("PanelList(Clone)"));
        // Closing the AR scene also removes the list panel opened over it, stops the camera and
        // brings back home with the equipment tips.
        Run("click SceneAR(Clone)/Panel/BtnClose");
        Assert.Equal("CameraDevice.Stop", LastCameraCall());
        Assert.False(Open("PanelList(Clone)"));
        Assert.False(Open("SceneAR(Clone)"));
        Assert.True(Open("SceneHome(Clone)"));
        Assert.True(Open("TipseQuipmentInfo(Clone)"));
    }

    /// <summary>
    /// Each of the six dataset names must yield an object carrying a TrackableBehaviour with that
    /// name, plus the event handler and TurnOffBehaviour.
    /// </summary>
    [Fact]
    public void ImageTargetsAreMadeFromTheDataset()
    {
        foreach (string target in new[] { "1_guangzhou", "2_edict", "3_pictures", "4_fish", "5_wheel", "video_1" })
        {
            Assert.Equal(target, Get<TrackableBehaviour>(target).TrackableName);
            Assert.NotNull(Get<DefaultTrackableEventHandler>(target));
            Assert.NotNull(Get<TurnOffBehaviour>(target));
        }
        Assert.True(Open("video_1(Clone)"));
        // The loader's back button reloads the Start scene; the count of 2 includes the load at
        // the program's start.
        Object.FindObjectOfType<SDCardDataSetLoader>().BackButton();
        Run("wait 0.2");
        Assert.Equal(2, UnityEngine.Debug.lines.Count(l => l == "Scene loaded: Start"));
        Assert.True(Open("SceneHome(Clone)"));
    }

    [Fact]
    public void SightingsLoadTheirTargetOneAtATime()
    {
        // A sighting before entering AR is only logged and loads nothing.
        Run("see 1_guangzhou");
        Assert.True(Logged("Nothing seen: 1_guangzhou"));
        GoToAR();
        // video_1 is looked up under the key video, which the table lacks, so both errors are
        // logged and the AR scene stays open.
        Run("see video_1");
        Assert.True(Logged("Dictionary is not key  key: video"));
        Assert.True(Logged("加载模型资源失败！ ID为空"));
        Assert.False(Open("video(Clone)"));
        Assert.True(Open("SceneAR(Clone)"));
        // A model target opens its prefab and hands the model panel the id and its narration path;
        // the id also becomes the share image name.
        Run("see 4_fish");
        Assert.True(Open("4(Clone)/Model"));
        Assert.Equal(new object[] { "4", "Audion/4" }, Get<PanelModelUI>("PanelModelUI(Clone)").SceneArgs);
        Assert.Equal("4", Model.ShareImagesName);
        // While model 4 is shown, a further sighting loads nothing.
        Run("see 1_guangzhou");
        Assert.False(Open("1(Clone)"));
    }

    [Fact]
    public void DetailsPanelPlaysNarrationSharesAndCloses()
    {
        GoToAR();
        // The details panel hides the AR scene and, after 0.3 seconds, has slid to local position
        // zero.
        Run("see 1_guangzhou", "wait 0.3");
        Assert.NotNull(Get<Particulars>("1(Clone)"));
        Assert.False(Open("SceneAR(Clone)"));
        Assert.Equal(Vector3.zero, PositionOf("1(Clone)/PanelMain"));
        // One second into the narration, whose length reads 00:05, the slider stands near 1 and
        // the play button is hidden.
        Run("click AudionButton/BtnAudion", "wait 1");
        Assert.Equal("00:05", TextOf("PlayPanel/MaxTime"));
        Near(1, Get<Slider>("PlayPanel/Slider").value);
        Assert.False(Open("AudionButton"));
        // Closing the player hides its panel and stops the AudioSource on the target object.
        Run("click CloseAudion");
        Assert.False(Open("PlayPanel"));
        Assert.False(Get<AudioSource>("1(Clone)").isPlaying);
        // Waiting 5.2 seconds outlasts the 00:05 narration, so the player panel hides itself and
        // the button comes back.
        Run("click AudionButton/BtnAudion", "wait 5.2");
        Assert.False(Open("PlayPanel"));
        Assert.True(Open("AudionButton"));
        Run("click BtnShare");
        Assert.True(Open("PanelShare(Clone)"));
        // The 0.6 and 0.3 second waits let the share panel and then the details panel finish
        // closing before the checks.
        Run("click PanelShare(Clone)/Panel/BtnClose", "wait 0.6", "click 1(Clone)/PanelMain/Panel/CloseButton/BtnClose", "wait 0.3");
        Assert.False(Open("1(Clone)"));
        Assert.True(Open("SceneAR(Clone)"));
        // Target 2 opens its own details but shows no narration button.
        Run("see 2_edict", "wait 0.1");
        Assert.True(Open("2(Clone)/PanelMain"));
        Assert.False(Open("AudionButton"));
    }

    [Fact]
    public void ModelBarPlaysShowsDetailsResetsAndCloses()
    {
        GoToAR();
        Run("see 4_fish", "wait 0.3");
        // With a narration button present, target 4's bar puts ButtonClose at x 67 and
        // ButtonDetails at (-100, 50).
        Assert.Equal(67, PositionOf("ButtonClose").x);
        Assert.Equal(new Vector3(-100, 50), PositionOf("ButtonDetails"));
        // Playing swaps the Audion icon for AudionStop; 3.1 seconds later the icons are back, so
        // playback has ended by then.
        Run("click BtnAudion");
        Assert.True(Open("ButtonAudion/AudionStop"));
        Assert.False(Open("ButtonAudion/Audion"));
        Assert.True(Get<AudioSource>("PanelModelUI(Clone)").isPlaying);
        Run("wait 3.1");
        Assert.False(Open("ButtonAudion/AudionStop"));
        Assert.True(Open("ButtonAudion/Audion"));
        Run("click BtnDetails", "wait 0.3");
        Assert.True(Open("4(Clone)/PanelMain"));
        Assert.False(Open("PanelModelUI(Clone)/Panel"));
        Run("click 4(Clone)/PanelMain/Panel/CloseButton/BtnClose", "wait 0.3");
        Assert.True(Open("PanelModelUI(Clone)/Panel"));
        Assert.False(Open("4(Clone)/PanelMain"));
        // A pinch and a drag change the model's scale and rotation, which BtnReset returns to
        // scale one and zero angles.
        Run("pinch 360 900 100 200", "drag 360 900 400 900");
        Assert.NotEqual(Vector3.one, Find("4(Clone)/Model").transform.localScale);
        Assert.NotEqual(Vector3.zero, Find("4(Clone)/Model").transform.localEulerAngles);
        Run("click BtnReset");
        Assert.Equal(Vector3.one, Find("4(Clone)/Model").transform.localScale);
        Assert.Equal(Vector3.zero, Find("4(Clone)/Model").transform.localEulerAngles);
        // Closing the bar removes both the panel and the model and returns to scanning.
        Run("click PanelModelUI(Clone)/Panel/ButtonClose/BtnClose", "wait 0.3");
        Assert.False(Open("PanelModelUI(Clone)"));
        Assert.False(Open("4(Clone)"));
        Assert.True(Open("SceneAR(Clone)"));
        // Target 5 has no audio button, so ButtonDetails and ButtonReset sit at x -200 and 200.
        Run("see 5_wheel", "wait 0.3");
        Assert.False(Open("ButtonAudion"));
        Assert.Equal(new Vector3(-200, 50), PositionOf("ButtonDetails"));
        Assert.Equal(new Vector3(200, 50), PositionOf("ButtonReset"));
    }

    [Fact]
    public void SharingSendsThePageAndShowsTheResult()
    {
        GoToAR();
        Run("see 1_guangzhou", "wait 0.3", "click BtnShare", "wait 0.6");
        Assert.Equal(200, PositionOf("PanelShare(Clone)/Panel/Button").y);
        // The notice shows one text at once and another 0.6 seconds later; the QQ JSON carries the
        // image URL built from the resource server path and id 1, but no text field.
        Run("click BtnQQ");
        Assert.Equal("正在分享图片，请等待....", TextOf("Notice001(Clone)/Panel/Image/Text"));
        Run("wait 0.6");
        Assert.Equal("分享图片成功！", TextOf("Notice001(Clone)/Panel/Image/Text"));
        Assert.Contains("\"imageUrl\":\"" + PathUtil.GetResServerPath() + "1\"", LastJson());
        Assert.DoesNotContain("\"text\"", LastJson());
        Assert.False(Open("PanelShare(Clone)"));
        // A WeChat share, unlike the QQ one, includes a text field.
        Run("click BtnShare", "wait 0.6", "click BtnWechat", "wait 0.6");
        Assert.Contains("\"text\"", LastJson());
        // With the network set to none, the Weibo share shows a different notice text.
        Run("net none", "click BtnShare", "wait 0.6", "click BtnWeibo");
        Assert.Equal("当前没有网络，请检测网络是否打开！", TextOf("Notice001(Clone)/Panel/Image/Text"));
    }

    [Fact]
    public void ShareImageSharesALocalFile()
    {
        string file = Path.GetTempFileName();
        ShareManager.Instance.ShareImage(file, PlatformType.WeChat);
        Run("wait 0.6");
        // Deleted only after the 0.6 second wait, so the first share runs while the file exists
        // and the second finds it gone.
        File.Delete(file);
        Assert.Equal("分享图片成功！", TextOf("Notice001(Clone)/Panel/Image/Text"));
        Assert.Contains("\"imagePath\"", LastJson());
        ShareManager.Instance.ShareImage(file, PlatformType.WeChat);
        Assert.True(Logged("Share image failure! imagePath is inexistence"));
        // An empty path takes the separate null-path failure.
        ShareManager.Instance.ShareImage("", PlatformType.WeChat);
        Assert.True(Logged("Share image failure! imagePath is null"));
    }

    [Fact]
    public void ListSlidesInReturnsToTopAndCloses()
    {
        GoToAR();
        // The list panel slides to local position zero within 0.3 seconds.
        Run("click BtnList", "wait 0.3");
        Assert.Equal(Vector3.zero, PositionOf("PanelList(Clone)/Panel"));
        // Scrolling to 0.3 and then return-to-top brings the position back to 1, the top, within 2
        // seconds.
        Run("scroll 0.3", "click PanelList(Clone)/Panel/BtnReturnTop", "wait 2");
        Assert.Equal(1, Get<ScrollRect>("PanelList(Clone)/Panel/ScrollRect").verticalNormalizedPosition);
        Run("click PanelList(Clone)/Panel/BtnClose", "wait 0.3");
        Assert.False(Open("PanelList(Clone)"));
        // The Escape key closes the list as the close button does.
        Run("click BtnList", "wait 0.3", "key Escape", "wait 0.3");
        Assert.False(Open("PanelList(Clone)"));
    }

    [Fact]
    public void LoadingScreenLoadsItsScene()
    {
        // PanelLoading takes the scene name as its argument; 0.2 seconds later Start has loaded,
        // counted with the load at the program's start, and the loading panel is gone.
        UIManager.Instance.OpenUI(EnumUIType.PanelLoading, "Start");
        Run("wait 0.2");
        Assert.Equal(2, UnityEngine.Debug.lines.Count(l => l == "Scene loaded: Start"));
        Assert.False(Open("PanelLoading(Clone)"));
        Assert.True(Open("SceneHome(Clone)"));
        Assert.True(Open("TipseQuipmentInfo(Clone)"));
    }
}
