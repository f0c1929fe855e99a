/*
 * Drives the running app from its start through the AppTest base and checks the home screen, the
 * status bar, settings, help, AR entry, the popups and quitting. Most facts pass scripted commands
 * to Run, such as clicks, waits, key presses, drags, and network, battery, camera and pause
 * switches. They then assert which clones are open, along with their text, positions, scales and
 * alpha. Many waits are chosen to land just before or after an animation ends, so changing a
 * duration in the app changes which asserts hold. Model is a shared store that the app reads and
 * that facts also write to or listen on.
 */
using System.Collections.Generic;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The home side, from the program's start.
/// </summary>
public class HomeTests : AppTest
{
    /// <summary>
    /// Expected text of the Notice001 popup when an action needs the network and the network is
    /// off; Assert.Equal compares it exactly, so it must match the app's string character for
    /// character.
    /// </summary>
    private const string NoNetwork = "当前没有网络，请检测网络是否打开！";

    [Fact]
    public void StartUpLoadsMainWithHomeAndTheStatusBar()
    {
        // No commands run here: these checks describe the state right after startup, including the
        // audit flag starting false.
        Assert.True(Logged("Scene loaded: Main"));
        Assert.True(Open("UIRoot/scene/SceneHome(Clone)"));
        Assert.True(Open("UIRoot/Tips/TipseQuipmentInfo(Clone)"));
        Assert.False(Model.IsAudit);
    }

    [Fact]
    public void StatusBarShowsClockBatteryAndNetwork()
    {
        // A 12-hour clock is expected: an hour of 00 to 12 with a leading zero, minutes 00 to 59,
        // then a space and AM or PM. For example, 09:05 PM matches but 9:05 PM does not.
        Assert.Matches(@"^(0\d|1[0-2]):[0-5]\d (AM|PM)$", TextOf("Infos/Time"));
        // The 300 wait gives the status bar time to take in the new battery and network values. A
        // battery level of 0.57 is expected as the text 57% and as a slider value of 57, so the
        // slider runs from 0 to 100.
        Run("battery 0.57", "net none", "wait 300");
        Assert.Equal("57%", TextOf("ElectricQuantity/Value"));
        Near(57, Get<Slider>("ElectricQuantity/Slider").value);
        // With no network, neither the wifi icon nor signal bar 0 shows; mobile shows signal bar 0
        // only, and wifi shows the wifi icon.
        Assert.False(Open("Infos/WIF"));
        Assert.False(Open("Signal/0"));
        Run("net mobile", "wait 300");
        Assert.False(Open("Infos/WIF"));
        Assert.True(Open("Signal/0"));
        Run("net wifi", "wait 300");
        Assert.True(Open("Infos/WIF"));
    }

    [Fact]
    public void HomeButtonsOpenTheirScreens()
    {
        Run("click BtnNotOpened");
        Assert.True(Open("PanelNotOpened(Clone)"));
        Run("click BtnAboutUs");
        Assert.True(Open("PanelAboutUs(Clone)"));
        Run("net none", "click BtnAudioGuide");
        // With no network, the audio guide button shows the notice instead of opening its panel.
        Assert.Equal(NoNetwork, TextOf("Notice001(Clone)/Panel/Image/Text"));
        Assert.False(Open("PanelAudioGuide(Clone)"));
        Run("click BtnSetting");
        // Settings replaces home rather than stacking on top of it, so SceneHome must be gone.
        Assert.False(Open("SceneHome(Clone)"));
        Assert.True(Open("SceneSetting(Clone)"));
    }

    [Fact]
    public void HomeHidesNotOpenedDuringReview()
    {
        Assert.True(Open("BtnNotOpened"));
        // Setting IsAudit alone is not enough: home is reopened so that it is rebuilt from the
        // flag, and the short wait lets that rebuild run.
        Model.IsAudit = true;
        UIManager.Instance.OpenUIAnew(EnumUIType.SceneHome);
        Run("wait 0.1");
        Assert.False(Open("BtnNotOpened"));
    }

    [Fact]
    public void ArButtonShowsHelpFirstThenArOrTheCameraGuide()
    {
        Run("click BtnAR");
        // The first AR press shows help, not AR, and passes the calling scene as its first scene
        // argument; BtnStart then opens AR and closes help.
        Assert.Equal("Home", Get<PanelHelp>("PanelHelp(Clone)").SceneArgs[0]);
        Run("click BtnStart");
        Assert.True(Open("SceneAR(Clone)"));
        Assert.False(Open("PanelHelp(Clone)"));
        // A second press after closing AR goes straight to AR and hides home and the status bar
        // tip. The last log line starting with CameraDevice.S must be Start.
        Run("click SceneAR(Clone)/Panel/BtnClose", "click BtnAR");
        Assert.True(Open("SceneAR(Clone)"));
        Assert.False(Open("SceneHome(Clone)"));
        Assert.False(Open("TipseQuipmentInfo(Clone)"));
        Assert.Equal("CameraDevice.Start", UnityEngine.Debug.lines.FindLast(l => l.StartsWith("CameraDevice.S")));
        // With camera access denied, the AR button opens the permission guide instead of AR.
        Run("click SceneAR(Clone)/Panel/BtnClose", "camera deny", "click BtnAR");
        Assert.True(Open("PanelCameraPermissionsGuide(Clone)"));
        Assert.False(Open("SceneAR(Clone)"));
    }

    [Fact]
    public void FirstArVisitIsRememberedAcrossRuns()
    {
        // The first visit recorded by BtnStart survives Restart, so afterwards the AR button skips
        // help.
        Run("click BtnAR", "click BtnStart");
        Restart();
        Run("click BtnAR");
        Assert.True(Open("SceneAR(Clone)"));
        Assert.False(Open("PanelHelp(Clone)"));
    }

    [Fact]
    public void SettingsOpenHelpAndQuitAndGoHome()
    {
        Run("click BtnSetting", "click BtnHelp");
        // Help opened from settings carries Setting as its first argument, unlike Home when it
        // comes from the AR button.
        Assert.Equal("Setting", Get<PanelHelp>("PanelHelp(Clone)").SceneArgs[0]);
        Run("click BtnQuitApp");
        Assert.True(Open("TipsQuitApp(Clone)"));
        Run("click BtnHome");
        Assert.False(Open("SceneSetting(Clone)"));
        Assert.True(Open("SceneHome(Clone)"));
    }

    [Fact]
    public void HelpSlidesInGrowsItsStepsAndClosesThreeWays()
    {
        Run("click BtnSetting", "click BtnHelp");
        // Help slides in from the right: just after opening, the panel's x is past 900, and after
        // 1.5 seconds it sits at zero with its last step and start button fully grown. The step
        // image settles at 0.2 alpha, not 1.
        Assert.True(PositionOf("PanelHelp(Clone)/Panel").x > 900);
        Run("wait 1.5");
        Assert.Equal(Vector3.zero, PositionOf("PanelHelp(Clone)/Panel"));
        Assert.Equal(Vector3.one, Find("StepImage03").transform.localScale);
        Assert.Equal(Vector3.one, Find("BtnStart").transform.localScale);
        Near(1, Get<Text>("StepText03/Text").color.a);
        Near(0.2, Get<Image>("StepText03/Image").color.a);
        Near(1, Get<Image>("Panel/line").color.a);
        // Closing by button is animated, so the panel is still open at 0.2 seconds and gone by
        // 0.4.
        Run("click PanelHelp(Clone)/Panel/BtnClose", "wait 0.2");
        Assert.True(Open("PanelHelp(Clone)"));
        Run("wait 0.2");
        Assert.False(Open("PanelHelp(Clone)"));
        // Escape closes help the same way. Writing the clone name under DragClosePanelName in
        // Model also closes it, as a drag-to-close would.
        Run("click BtnHelp", "wait 0.5", "key Escape", "wait 0.4");
        Assert.False(Open("PanelHelp(Clone)"));
        Run("click BtnHelp", "wait 0.5");
        Model.UpdateValue(Names.DragClosePanelName, "PanelHelp(Clone)");
        Run("wait 0.4");
        Assert.False(Open("PanelHelp(Clone)"));
    }

    [Fact]
    public void HelpStartOpensArOrTheCameraGuide()
    {
        Run("click BtnAR", "camera deny", "click BtnStart");
        Assert.True(Open("PanelCameraPermissionsGuide(Clone)"));
        Assert.False(Open("SceneAR(Clone)"));
        Run("camera allow", "click BtnStart");
        Assert.True(Open("SceneAR(Clone)"));
        Assert.False(Open("PanelHelp(Clone)"));
        Assert.False(Open("PanelCameraPermissionsGuide(Clone)"));
        Assert.True(Logged("开启AR识别！"));
    }

    [Fact]
    public void QuitConfirmationQuitsClosesOrAnimatesClosed()
    {
        // The 0.6 wait lets the confirmation content scale up to one.
        Run("click BtnSetting", "click BtnQuitApp", "wait 0.6");
        Assert.Equal(Vector3.one, Find("TipsQuitApp(Clone)/Panel/Content").transform.localScale);
        // BtnClose removes the tip at once, while BtnMask animates it out over more than 0.3 and
        // at most 0.6 seconds.
        Run("click BtnClose");
        Assert.False(Open("TipsQuitApp(Clone)"));
        Run("click BtnQuitApp", "wait 0.6", "click BtnMask", "wait 0.3");
        Assert.True(Open("TipsQuitApp(Clone)"));
        Run("wait 0.3");
        Assert.False(Open("TipsQuitApp(Clone)"));
        // Confirm needs no wait: clicking it right after opening sets isQuitting.
        Run("click BtnQuitApp", "click BtnConfirm");
        Assert.True(UnityEngine.Application.isQuitting);
    }

    [Fact]
    public void BackKeyTwiceWithinTwoSecondsQuits()
    {
        // The first Escape shows the tip, whose image reaches 0.8 alpha by 0.4 seconds. By 3.6
        // seconds the tip is gone and the app has not quit. Two presses one second apart do quit.
        Run("key Escape", "wait 0.4");
        Near(0.8, Get<Image>("TipsDoubleClickEscapeQuitApp(Clone)/Panel/Image").color.a);
        Run("wait 3.2");
        Assert.False(Open("TipsDoubleClickEscapeQuitApp(Clone)"));
        Assert.False(UnityEngine.Application.isQuitting);
        Run("key Escape", "wait 1", "key Escape");
        Assert.True(UnityEngine.Application.isQuitting);
    }

    [Fact]
    public void AboutUsScrollsBackToTopAndSwipesClosed()
    {
        // The return-top button appears only after the list is scrolled away from the top.
        // Clicking it scrolls back within two seconds and hides the button again.
        Run("click BtnAboutUs", "wait 0.3");
        Assert.Equal(Vector3.zero, PositionOf("PanelAboutUs(Clone)/Panel"));
        Assert.False(Open("BtnReturnTop"));
        Run("scroll 0.5");
        Assert.True(Open("BtnReturnTop"));
        Run("click BtnReturnTop", "wait 2");
        Assert.True(Get<ScrollRect>("Panel/Grid").verticalNormalizedPosition > 0.99f);
        Assert.False(Open("BtnReturnTop"));
        Run("scroll 0.5");
        // Writing DoubleClick to Model with a null value also scrolls the list back to the top.
        Model.UpdateValue(Names.DoubleClick, null);
        Run("wait 2");
        Assert.True(Get<ScrollRect>("Panel/Grid").verticalNormalizedPosition > 0.99f);
        // A 200-pixel drag to the right leaves the panel in place, while a 450-pixel drag from the
        // same start closes it, so the swipe threshold lies between the two.
        Run("drag 100 600 300 600", "wait 0.5");
        Assert.Equal(0, PositionOf("PanelAboutUs(Clone)/Panel").x);
        Run("drag 100 600 550 600", "wait 0.5");
        Assert.False(Open("PanelAboutUs(Clone)"));
        Run("click BtnAboutUs", "wait 0.3", "click PanelAboutUs(Clone)/Panel/BtnClose", "wait 0.3");
        Assert.False(Open("PanelAboutUs(Clone)"));
        Run("click BtnAboutUs", "wait 0.3", "key Escape", "wait 0.3");
        Assert.False(Open("PanelAboutUs(Clone)"));
    }

    [Fact]
    public void AudioGuideLoadsItsPagesAndStepsBack()
    {
        // While a slow link loads, the web view is hidden and Loding is shown; the two swap back
        // once the page has loaded.
        Run("click BtnAudioGuide", "wait 1");
        UniWebView web = Get<UniWebView>("Panel/UniWebView");
        Assert.True(web.visible);
        Assert.False(Open("PanelAudioGuide(Clone)/Loding"));
        Run("link http://audioguide.example/slow");
        Assert.True(Open("PanelAudioGuide(Clone)/Loding"));
        Assert.False(web.visible);
        Run("wait 3");
        Assert.True(web.visible);
        Assert.False(Open("PanelAudioGuide(Clone)/Loding"));
        // After a link has been followed, BtnClose goes back to a page whose url contains
        // index.php instead of closing. A failing link shows Error, and Escape closes the whole
        // panel. On a freshly opened panel, BtnClose closes it.
        Run("click PanelAudioGuide(Clone)/Panel/BtnClose", "wait 1");
        Assert.Contains("index.php", web.url);
        Assert.True(web.visible);
        Run("link http://audioguide.example/fail", "wait 1");
        Assert.True(Open("PanelAudioGuide(Clone)/Error"));
        Run("key Escape");
        Assert.False(Open("PanelAudioGuide(Clone)"));
        Run("click BtnAudioGuide", "wait 1", "click PanelAudioGuide(Clone)/Panel/BtnClose");
        Assert.False(Open("PanelAudioGuide(Clone)"));
    }

    [Fact]
    public void PopupsFadeInAndCloseFromTheirMask()
    {
        // Popups fade their mask to 0.6 alpha and scale their content to one within 0.6 seconds. A
        // click on the mask closes them after an exit animation longer than 0.3 seconds.
        Run("click BtnNotOpened", "wait 0.6");
        Near(0.6, Get<Image>("PanelNotOpened(Clone)/Panel/BtnMask").color.a);
        Assert.Equal(Vector3.one, Find("PanelNotOpened(Clone)/Panel/Content").transform.localScale);
        Run("click BtnMask", "wait 0.3");
        Assert.True(Open("PanelNotOpened(Clone)"));
        Run("wait 0.3");
        Assert.False(Open("PanelNotOpened(Clone)"));
        Run("click BtnAR", "camera deny", "click BtnStart", "wait 0.6");
        Near(0.6, Get<Image>("PanelCameraPermissionsGuide(Clone)/Panel/BtnMask").color.a);
        Run("click PanelCameraPermissionsGuide(Clone)/Panel/BtnMask", "wait 0.6");
        Assert.False(Open("PanelCameraPermissionsGuide(Clone)"));
    }

    [Fact]
    public void NoticeClosesAfterTwoSecondsOrOnClose()
    {
        // The notice is still up at 1.8 seconds and gone by 2.1, so it closes itself after about
        // two seconds; its close button removes it at once.
        Run("net none", "click BtnAudioGuide", "wait 1.8");
        Assert.Equal(NoNetwork, TextOf("Notice001(Clone)/Panel/Image/Text"));
        Run("wait 0.3");
        Assert.False(Open("Notice001(Clone)"));
        Run("click BtnAudioGuide", "click Notice001(Clone)/Panel/BtnClose");
        Assert.False(Open("Notice001(Clone)"));
    }

    [Fact]
    public void LeavingTheAppIsReported()
    {
        // Collects only the DetectLeaveApp updates raised on Model, in the order they arrive.
        var sent = new List<object>();
        System.EventHandler<ValueUpdateEvenArgs> listen = (s, e) =>
        {
            if (e.key == Names.DetectLeaveApp)
            {
                sent.Add(e.newValue);
            }
        };
        Model.valueUpdateEvent += listen;
        // Pause must report true and resume false, in that order. The handler is removed before
        // the assert so that later updates cannot be added to the list.
        Run("pause", "resume");
        Model.valueUpdateEvent -= listen;
        Assert.Equal(new object[] { true, false }, sent);
    }
}
