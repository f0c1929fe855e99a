/*
 * Tests for the scripts inside each recognised target (narration lists, the edict effect, the page
 * view, tweens, the fish and wheel models) and for the shared library: audio pool and settings,
 * config tables, resources, paths, PlayerPrefs helpers, device information, the version check and
 * UIManager. Content tests reach a target through See, which enters AR, sights it and waits for
 * its panel; library tests call the singletons directly. WithConfigs swaps the config text files
 * on disk, destroys the config singletons so they reload on the next frame, and writes the shipped
 * files back in finally. Results are read from the object tree, component fields, PlayerPrefs and
 * logged lines.
 */
using System;
using System.IO;
using System.Linq;
using FenraTo.Audio;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The content scripts inside the targets, and the library calls.
/// </summary>
public class ContentTests : AppTest
{
    /// <summary>
    /// Enters AR and sights the target, then waits 0.3 seconds, the time the other tests give a
    /// panel to slide in.
    /// </summary>
    private static void See(string target)
    {
        GoToAR();
        Run("see " + target, "wait 0.3");
    }

    /// <summary>
    /// Through Get, a missing object ends in a NullReferenceException rather than null.
    /// </summary>
    private static AudioSource Source(string name)
    {
        return Get<AudioSource>(name);
    }

    [Fact]
    public void GuangzhouEnglishPlaysEachClipCuttingOffTheLast()
    {
        See("1_guangzhou");
        // Each numbered button plays its own English clip; clicking 05 while clip 1 plays swaps
        // clips and starts from the beginning, shown by a time under 0.1.
        Run("click BtnAudion01", "wait 0.5");
        Assert.Equal("GuangzhouEnglish1", Source("1(Clone)").clip.name);
        Assert.True(Source("1(Clone)").isPlaying);
        Run("click BtnAudion05");
        Assert.Equal("GuangzhouEnglish5", Source("1(Clone)").clip.name);
        Assert.True(Source("1(Clone)").time < 0.1f);
    }

    [Fact]
    public void ImperialEdictShowsAndClosesItsEffect()
    {
        See("2_edict");
        // Clicking the edict hides PanelEffect and lays a background at about 0.9 alpha under the
        // spawned effect and its close button.
        Run("click PanelEffect/Edict1", "wait 0.6");
        Assert.False(Open("PanelEffect"));
        Near(0.9, Get<Image>("Background/Image(Clone)").color.a);
        Assert.True(Open("Effect/Edict1(Clone)"));
        Assert.True(Open("CloseEffect"));
        // Three seconds on, the effect has settled: Line3 at y 0, Shine1 near 0.2 alpha, the
        // original fully opaque and the translation shown.
        Run("wait 3");
        Assert.Equal(0, PositionOf("Edict1(Clone)/Line3").y);
        Near(0.2, Get<Image>("Edict1(Clone)/Shine1").color.a);
        Near(1, Get<Image>("Edict1(Clone)/Original").color.a);
        Assert.Equal("Translation of the edict", TextOf("Edict1(Clone)/Translate"));
        // Closing takes up to 1.2 seconds to remove the effect, the background and the close
        // button, and brings PanelEffect back.
        Run("click CloseEffect", "wait 1.2");
        Assert.False(Open("Effect/Edict1(Clone)"));
        Assert.False(Open("Background/Image(Clone)"));
        Assert.False(Open("CloseEffect"));
        Assert.True(Open("PanelEffect"));
        // Sharing does not hide PanelEffect.
        Run("click BtnShare");
        Assert.True(Open("PanelEffect"));
    }

    [Fact]
    public void PageViewTurnsPagesByLongDragsFromTheUpperHalf()
    {
        See("3_pictures");
        // Page2 waits one page width, 720, to the right of Page1.
        Assert.Equal(720, PositionOf("Pages/Page2").x);
        // A rightward drag on the first page leaves Page1 in place.
        Run("drag 400 1000 600 1000", "wait 0.5");
        Assert.Equal(0, PositionOf("Pages/Page1").x);
        // A 200 pixel leftward drag at y 1000 turns to page 2, marks its number red and the others
        // grey, sets the share image to 3_2.jpg and closes the hint.
        Run("drag 600 1000 400 1000", "wait 0.5");
        Assert.Equal(0, PositionOf("Pages/Page2").x);
        Assert.Equal(Color.red, Get<Image>("Numbers/2").color);
        Assert.Equal(Color.grey, Get<Image>("Numbers/1").color);
        Assert.Equal("3_2.jpg", Model.ShareImagesName);
        Assert.False(Open("Panel/Hint"));
        // Neither a 50 pixel drag nor a 500 pixel one at y 300 turns the page, so a turn needs a
        // long drag high on the screen.
        Run("drag 600 1000 550 1000", "wait 0.5", "drag 600 300 100 300", "wait 0.5");
        Assert.Equal(0, PositionOf("Pages/Page2").x);
        // From page 2 the first drag reaches page 3 and the second leaves Page3 in place.
        Run("drag 600 1000 400 1000", "wait 0.5", "drag 600 1000 400 1000", "wait 0.5");
        Assert.Equal(0, PositionOf("Pages/Page3").x);
        Assert.Equal("3_3.jpg", Model.ShareImagesName);
        Run("drag 400 1000 600 1000", "wait 0.5");
        Assert.Equal(0, PositionOf("Pages/Page2").x);
    }

    [Fact]
    public void TweensRunAsTheirPlayStyleSays()
    {
        See("3_pictures");
        // At 0.3 + 1.5 = 1.8 seconds after the sighting, the hint's alpha lies between 0.8 and
        // 0.95.
        Run("wait 1.5");
        Assert.InRange(Get<Text>("Panel/Hint").color.a, 0.8f, 0.95f);
        Run("click 3(Clone)/PanelMain/Panel/CloseButton/BtnClose", "wait 0.3", "see 4_fish", "wait 2.7");
        Assert.InRange(PositionOf("Panel/Bubble").y, 30, 40);
        Run("click PanelModelUI(Clone)/Panel/ButtonClose/BtnClose", "wait 0.3", "see 5_wheel", "wait 2.7");
        Assert.InRange(Find("Model/Gear").transform.eulerAngles.z, 240, 250);
        // A TweenPosition added by hand under a holder at world x 10: halfway through its 1
        // second, y is about 50 of 100 and local x stays 0, so the tween moves localPosition, not
        // the world position.
        GameObject holder = new GameObject("Holder");
        holder.transform.position = new Vector3(10, 0, 0);
        DG.Tweening.TweenPosition tween = new GameObject("Moving").AddComponent<DG.Tweening.TweenPosition>();
        tween.transform.SetParent(holder.transform);
        tween.To = new Vector3(0, 100, 0);
        tween.Duration = 1;
        Run("wait 0.5");
        Assert.Equal(0, tween.transform.localPosition.x);
        Assert.InRange(tween.transform.localPosition.y, 40, 60);
    }

    [Fact]
    public void ModelsSpawnFishTurnPinchAndTimeOut()
    {
        See("4_fish");
        bool spawned = false;
        // Over 600 frames, checked frame by frame: at most 4 fish at a time, each between local y
        // -610 and -130, and at least one in the whole run.
        for (int i = 0; i < 600; i++)
        {
            Player.Frame();
            GameObject[] fish = Find("Panel/Fish").GetComponentsInChildren<DestroyObject>().Select(d => d.gameObject).ToArray();
            spawned |= fish.Length > 0;
            Assert.InRange(fish.Length, 0, 4);
            Assert.All(fish, f => Assert.InRange(f.transform.localPosition.y, -610, -130));
        }
        Assert.True(spawned);
        // The first pinch leaves the model at exactly scale 3; a closing pinch then brings it to
        // between 1.0001 and 2, and a pinch at y 300 keeps it within that range.
        Run("pinch 360 900 100 400");
        Assert.Equal(new Vector3(3, 3, 3), Find("4(Clone)/Model").transform.localScale);
        Run("pinch 360 900 400 50");
        Assert.InRange(Find("4(Clone)/Model").transform.localScale.x, 1.0001f, 2);
        Run("pinch 360 300 100 400");
        Assert.InRange(Find("4(Clone)/Model").transform.localScale.x, 1.0001f, 2);
        Run("click PanelModelUI(Clone)/Panel/ButtonClose/BtnClose", "wait 0.3", "see 5_wheel");
        // The wheel's hint stays until a drag; 3 seconds after a drag of 100 right and 50 down it
        // is gone, the wheel is near 260 on y and the model near 50 on x.
        Assert.True(Open("Model/Hint"));
        Run("drag 300 900 400 950", "wait 3");
        Assert.False(Open("Model/Hint"));
        Near(260, Find("Model/Wheel").transform.localEulerAngles.y);
        Near(50, Find("5(Clone)/Model").transform.localEulerAngles.x);
    }

    [Fact]
    public void AudioLibraryPlaysThroughAPoolAndAppliesItsSettings()
    {
        AudioPlayManage play = AudioPlayManage.Instance;
        AudioManage manage = AudioManage.Instance();
        // Sources are pooled as Audio1, Audio2 and so on; the background loops, and a 3D effect
        // gets full spatial blend at its position.
        play.PlayBackgroundAudio2D("Audion/1", true);
        play.PlayEffectAudio3D("Audion/3", new Vector3(1, 2, 3));
        AudioSource background = Source("Audio1");
        AudioSource effect = Source("Audio2");
        Assert.True(background.loop && background.isPlaying);
        Assert.Equal(1, effect.spatialBlend);
        Assert.Equal(new Vector3(1, 2, 3), effect.transform.position);
        // After 2.1 seconds the effect source is free again, so the next 2D effect reuses Audio2,
        // with spatial blend back to 0, instead of making Audio3.
        Run("wait 2.1");
        play.PlayEffectAudio2D("Audion/4");
        Assert.False(Open("Audio3"));
        Assert.Equal("4", effect.clip.name);
        Assert.Equal(0, effect.spatialBlend);
        // Closing mutes the background and stores IsOpenBackgroundAudio as 1.
        manage.Close(FenraTo.Audio.AudioType.Background);
        Assert.True(background.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("IsOpenBackgroundAudio"));
        manage.Open(FenraTo.Audio.AudioType.Background);
        Assert.False(background.mute);
        Assert.True(manage.IsOpenBackgroundAudio);
        // The volume reaches the playing effect source and is stored under EffectAudioVolume.
        manage.Volume(FenraTo.Audio.AudioType.Effect, 0.3f);
        Assert.Equal(0.3f, effect.volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("EffectAudioVolume"));
        // A source made after Close still starts muted and with the stored effect volume.
        manage.Close(FenraTo.Audio.AudioType.Effect);
        play.PlayBackgroundAudio3D("Audion/3", Vector3.zero, false);
        play.PlayEffectAudio2D("Audion/1");
        Assert.True(Source("Audio5").mute);
        Assert.Equal(0.3f, Source("Audio5").volume);
        // Romove takes Audio1 out of the background list, so a further Close leaves it unmuted.
        manage.Romove(FenraTo.Audio.AudioType.Background, "Audio1");
        manage.Close(FenraTo.Audio.AudioType.Background);
        Assert.False(background.mute);
        // Load caches clips: the same path gives the same object, and a missing path gives null.
        Assert.Same(manage.Load("Audion/1"), manage.Load("Audion/1"));
        Assert.Null(manage.Load("Audion/None"));
        // Once stopped, Audio1 is taken for the next effect and given effect settings: no loop and
        // volume 0.3.
        background.Stop();
        play.PlayEffectAudio2D("Audion/3");
        Assert.False(background.loop);
        Assert.Equal(0.3f, background.volume);
    }

    [Fact]
    public void AudioSettingsReadZeroAsOn()
    {
        AudioManage manage = AudioManage.Instance();
        // The stored setting reads 0 as on and 2 as off, and writing false stores 1.
        Assert.True(manage.IsOpenEffectAudio);
        PlayerPrefs.SetInt("IsOpenEffectAudio", 0);
        Assert.True(manage.IsOpenEffectAudio);
        PlayerPrefs.SetInt("IsOpenEffectAudio", 2);
        Assert.False(manage.IsOpenEffectAudio);
        manage.IsOpenBackgroundAudio = false;
        Assert.Equal(1, PlayerPrefs.GetInt("IsOpenBackgroundAudio"));
    }

    [Fact]
    public void ConfigTablesLookUpById()
    {
        // A missing id gives an entry with null fields plus a log line, not null.
        DiscernInfo info = DiscernInfosDic.Instance.GetInfoBuyId("4");
        Assert.Equal(EnumTargetType.Model, info.TargetType);
        Assert.Equal("4_fish", info.DiscernID);
        Assert.Equal("4", info.AudionPath);
        Assert.Equal(5, DiscernInfosDic.Instance.GetDicCount());
        Assert.Equal(5, DiscernInfosDic.Instance.GetDic().Count);
        TartgetDynamicInfo dynamic = TartgetDynamicConfig.Instance.GetInfoBuyID("3");
        Assert.Equal("3_pictures", dynamic.ImgName);
        Assert.Equal(1280, dynamic.Height);
        Assert.Equal(5, TartgetDynamicConfig.Instance.GetInfoConut());
        Assert.Null(DiscernInfosDic.Instance.GetInfoBuyId("9").Id);
        Assert.True(Logged("Get config 'DiscernInfos' failed! Dictionary is not key  key: 9"));
        Assert.Null(TartgetDynamicConfig.Instance.GetInfoBuyID("9").KeyID);
        Assert.True(Logged("Get config failed! Dictionary is not key!  key:9"));
    }

    /// <summary>
    /// Loads the tables again from the given texts (null: no file), then puts the shipped ones back.
    /// </summary>
    private static void WithConfigs(string discern, string dynamic, Action check)
    {
        // Folder of the text files that Resources.Load<TextAsset>("Config/...") reads in these
        // tests.
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources/Config/");
        // Shipped contents, read before any change so finally can write them back.
        string[] saved = { File.ReadAllText(dir + "Discern.txt"), File.ReadAllText(dir + "TartgetDynamicConfig.txt") };
        Action<string, string> write = (name, text) =>
        {
            // Unloads the cached asset first, so the next Load reads the file again instead of
            // returning the earlier object.
            Resources.UnloadAsset(Resources.Load<TextAsset>("Config/" + name));
            File.Delete(dir + name + ".txt");
            // A null text leaves the file absent, to exercise the failed-load logging.
            if (text != null)
            {
                File.WriteAllText(dir + name + ".txt", text);
            }
        };
        try
        {
            write("Discern", discern);
            write("TartgetDynamicConfig", dynamic);
            // Destroying both singletons and running one frame makes the next Instance access
            // build fresh tables from the new files.
            UnityEngine.Object.Destroy(DiscernInfosDic.Instance.gameObject);
            UnityEngine.Object.Destroy(TartgetDynamicConfig.Instance.gameObject);
            Player.Frame();
            check();
        }
        finally
        {
            // Runs even when check throws, so the shipped tables are back on disk for later tests.
            write("Discern", saved[0]);
            write("TartgetDynamicConfig", saved[1]);
        }
    }

    [Fact]
    public void ConfigTablesLogTheirFailures()
    {
        const string Head = "Id\ta\tb\tc\td\te\tf\tg\nh\ti\tj\tk\tl\tm\tn\to\n";
        // With both files missing, Discern gives count 0 and a null dictionary, while the dynamic
        // table gives an empty one.
        WithConfigs(null, null, () =>
        {
            Assert.Equal(0, DiscernInfosDic.Instance.GetDicCount());
            Assert.Null(DiscernInfosDic.Instance.GetDic());
            Assert.True(Logged("Load textAsset failed!   Path:Config/Discern"));
            Assert.Empty(TartgetDynamicConfig.Instance.GetDic());
            Assert.True(Logged("Load textAsset failed!   Path:Config/TartgetDynamicConfig"));
        });
        WithConfigs(Head + "1\ta\t1\tn\te\td\tx\t1\n2\ta\t1\tn\n3\ta\t1\tn\te\td\tx\t1", "K\tI\tR\tW\tH\nk\ti\tr\tw\th\n1\ta\t1\t2\t3\n1\tb\t1\t2\t3", () =>
        {
            Assert.Equal(1, DiscernInfosDic.Instance.GetDicCount());
            Assert.True(Logged("Load config failed!    Incorrect length   line:4"));
            Assert.Equal(1, TartgetDynamicConfig.Instance.GetInfoConut());
            Assert.True(Logged("Add dictionary failed! The dictionary has the same key  key:1"));
        });
        // Of two rows with id 1 the first stays: its type is ParticularsPanel though the duplicate
        // differs in its third field.
        WithConfigs(Head + "1\ta\t1\tn\te\td\tx\t1\n1\ta\t2\tn\te\td\tx\t1", null, () =>
        {
            Assert.Equal(EnumTargetType.ParticularsPanel, DiscernInfosDic.Instance.GetInfoBuyId("1").TargetType);
            Assert.True(Logged("Add dictionary failed! The dictionary has the same key"));
        });
    }

    [Fact]
    public void HelpersLoadCacheBuildPathsAndReadTheDevice()
    {
        // Loading with caching on stores the asset, so a later uncached load returns the same
        // object; a missing path logs and gives null, and LoadAll of a type absent there gives
        // null, not an empty array.
        ResoucesMgr resources = Singleton<ResoucesMgr>.Instance;
        GameObject model = resources.Load<GameObject>("ARPrefabs/Model/5", true);
        Assert.Same(model, resources.Load<GameObject>("ARPrefabs/Model/5", false));
        Assert.Equal("5(Clone)", resources.CreateGameObject("ARPrefabs/Model/5", true).name);
        Assert.Null(resources.Load<GameObject>("ARPrefabs/Model/9", true));
        Assert.True(Logged("资源不存在 path=ARPrefabs/Model/9"));
        Assert.Equal(5, resources.LoadAll<AudioClip>("Audion/GuangzhouEnglish", true).Length);
        Assert.Null(resources.LoadAll<TextAsset>("Audion/GuangzhouEnglish", true));

        TextAsset text = Resources.Load<TextAsset>("Config/Discern");
        // Unloading through TempObject drops the cached asset, so the next Load returns a new
        // object.
        new TempObject(text).UnloadAsset();
        Assert.NotSame(text, Resources.Load<TextAsset>("Config/Discern"));

        string data = UnityEngine.Application.persistentDataPath;
        Assert.Equal(data + "/Android", PathUtil.GetAssetBundleOutPath());
        Assert.True(Directory.Exists(data + "/Android"));
        Assert.Equal("file:///" + data + "/Android", PathUtil.GetWWWPath());
        Assert.EndsWith("/Android/", PathUtil.GetResServerPath());

        // An unset key gives the default, and a stored 7 reads as true, unlike the audio settings,
        // where 2 reads as off.
        Assert.True(PlayerPrefsManager.PlayerPrefsGetBool("Flag", true));
        PlayerPrefsManager.PlayerPrefsSetBool("Flag", false);
        Assert.False(PlayerPrefsManager.PlayerPrefsGetBool("Flag", true));
        PlayerPrefs.SetInt("Flag", 7);
        Assert.True(PlayerPrefsManager.PlayerPrefsGetBool("Flag", false));

        // Device state comes from Player commands: battery 0.42 reads as 42, denied camera access
        // as false, and the time is a 12-hour hh:mm AM/PM string.
        Run("net none");
        Assert.Equal(EnumNetworkStatus.No, GetDeviceInformation.GetNetWoker());
        Run("net mobile", "battery 0.42", "camera deny");
        Assert.Equal(EnumNetworkStatus.Mobile, GetDeviceInformation.GetNetWoker());
        Near(42, GetDeviceInformation.GetBatteryLevel());
        Assert.False(GetDeviceInformation.GetUserAuthorization(UserAuthorization.WebCam));
        Assert.Matches(@"^(0\d|1[0-2]):[0-5]\d (AM|PM)$", GetDeviceInformation.GetTime());

        string answer = null;
        // The version check answers through the callback with the caller's name and the result
        // NotUpdat.
        VersionChecking.Instance.Checking("Caller", (name, res) => answer = name + " " + res);
        Assert.Equal("Caller NotUpdat", answer);
    }

    [Fact]
    public void UIManagerOpensOnceUnderItsLayerAndCloses()
    {
        UIManager ui = UIManager.Instance;
        ui.OpenUI(EnumUIType.PanelList);
        // A second OpenUI of the same panel makes no second instance.
        ui.OpenUI(EnumUIType.PanelList);
        Run("wait 0.1");
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(PanelList)));
        // Skip(1) drops UIRoot itself, and the filter keeps only its direct children: the four
        // layers in this order.
        Assert.Equal(new[] { "scene", "panel", "Tips", "Notice" }, Find("UIRoot").GetComponentsInChildren<Transform>().Skip(1)
            .Where(t => t.parent.name == "UIRoot").Select(t => t.name));
        Assert.True(Open("UIRoot/panel/PanelList(Clone)"));
        GameObject first = Find("PanelList(Clone)");
        // OpenUIAnew destroys the existing panel and makes a new one; first == null uses
        // UnityEngine.Object equality, which counts a destroyed object as null, where Assert.Null
        // would see a live reference.
        ui.OpenUIAnew(EnumUIType.PanelList);
        Run("wait 0.1");
        Assert.True(first == null);
        Assert.True(Open("PanelList(Clone)"));
        ui.CloseUI(EnumUIType.PanelList);
        Run("wait 0.1");
        Assert.False(Open("PanelList(Clone)"));
        // CloseUIAll also closes the home scene and tips opened at start.
        ui.CloseUIAll();
        Run("wait 0.1");
        Assert.False(Open("SceneHome(Clone)"));
        Assert.False(Open("TipseQuipmentInfo(Clone)"));
    }
}
