/*
 * Checks the launcher's parts in-process over the engine stubs, from language choice and window
 * handling to loading, paths and scene handoffs. Each test calls Engine.fresh first, since both
 * the launcher and the stubs keep their state in statics, then builds only what it needs, such as
 * the UI root, and plays frames itself wherever loads, Start or Update must run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/** The launcher's parts in this process, joined as CodeUpdateC joins them. */
public class LauncherTests
{
    static GameObject container() => ContainerUtilC.getConainer("uiContainer");

    /// <summary>
    /// Single throws on none or more than one, so each call also checks the window was not created
    /// twice.
    /// </summary>
    static T window<T>() where T : WindowC => container().GetComponentsInChildren<T>().Single();

    /// <summary>
    /// Matches the label's GameObject name; First throws when no label has it.
    /// </summary>
    static UILabel label(Component win, string name) => win.gameObject.GetComponentsInChildren<UILabel>().First(l => l.gameObject.name == name);

    /// <summary>
    /// Sends a show or hide request by window name, with action one of WinParamC's ACTION
    /// constants.
    /// </summary>
    static void open(string name, int action, object data) => WindowManangerC.getInstance().onWinShowHide(new WinParamC(name, action, data));

    static TipsDataC tip(string des) => new TipsDataC { des = des };

    [Theory]
    [InlineData("ljhg", "서버 연결 실패!Err：902")]
    [InlineData("qiqiyousd", "連接伺服器失敗！Err：902")]
    [InlineData("chenglu", "Liên kết server thất bại!Err: 902")]
    [InlineData("other", "连接服务器失败！Err：902")]
    public void channelPicksItsLanguage(string channel, string text)
    {
        Engine.fresh();
        ServerConfigC.channel = channel;
        // The same text id gives each channel its own language, and channel other shows which text
        // a channel without its own language gets.
        Assert.Equal(text, LangDefineC.getValue(904));
        // An unknown text id gives null rather than throwing.
        Assert.Null(LangDefineC.getValue(999));
    }

    [Fact]
    public void windowsOpenCloseToggleAndTakeDepthsByLayerOrderAndNesting()
    {
        Engine.fresh();
        BuildSceneUtilC.buildScene();
        open("TipsWindowC", WinParamC.ACTION_OPEN, tip("a"));
        WindowManangerC.getInstance().onWinShowHide(WinParamC.getWinParam("LoadingScreenWindowC", WinParamC.ACTION_OPEN, LoadingScreenDataC.getData(100, 10, "x")));
        // Plays exactly one frame, so the opened windows get a frame before they are inspected.
        Engine.play(() => true);
        TipsWindowC tips = window<TipsWindowC>();
        LoadingScreenWindowC loading = window<LoadingScreenWindowC>();
        Assert.Equal(0, tips.gameObject.GetComponent<UIPanel>().depth);
        // Two windows on the same layer: the first opened is expected at depth 0, the second at
        // 50.
        Assert.Equal(50, loading.gameObject.GetComponent<UIPanel>().depth);

        open("TipsWindowC", WinParamC.ACTION_OPEN, tip("b"));
        // Opening an open window again is expected to reuse the instance and show the new data.
        Assert.Same(tips, window<TipsWindowC>());
        Assert.Equal("b", label(tips, "WindowC").text);

        GameObject nested = UICreateC.createGameObject(loading.gameObject);
        UIPanel inner = nested.AddComponent<UIPanel>();
        UIPanel innermost = UICreateC.createGameObject(UICreateC.createGameObject(nested)).AddComponent<UIPanel>();
        // Moving tips to layer 1 and resorting should put loading first at 0, its nested panels 10
        // and 20 above it, one step per panel level, and tips at 1; innermost sits two objects
        // below nested, but its nearest panel is inner, so it takes 20.
        tips.layer = 1;
        WindowManangerC.getInstance().resortLayer();
        Assert.Equal(0, loading.gameObject.GetComponent<UIPanel>().depth);
        Assert.Equal(10, inner.depth);
        Assert.Equal(20, innermost.depth);
        Assert.Equal(1, tips.gameObject.GetComponent<UIPanel>().depth);

        // ACTION_AUTO toggles: the first call closes the open tip, the second opens it again.
        open("TipsWindowC", WinParamC.ACTION_AUTO, tip("c"));
        Assert.Empty(container().GetComponentsInChildren<TipsWindowC>());
        open("TipsWindowC", WinParamC.ACTION_AUTO, tip("c"));
        Assert.Single(container().GetComponentsInChildren<TipsWindowC>());
        // ACTION_CLOSE removes the window object, so no such component is left under the
        // container.
        open("LoadingScreenWindowC", WinParamC.ACTION_CLOSE, null);
        Assert.Empty(container().GetComponentsInChildren<LoadingScreenWindowC>());
    }

    /// <summary>
    /// Columns are screen size, root heights, virtual size and background size. A screen wider than
    /// 16:9 keeps height 720 and widens: 2560x1080 gives 720*2560/1080 = 1706.7, cut to 1706. A
    /// narrower one keeps width 1280 and grows: 1024x768 gives 1280*768/1024 = 960. The background
    /// stays 1280x720 throughout.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, 720, 1280, 720, 1280, 720)]
    [InlineData(2560, 1080, 720, 1706, 720, 1280, 720)]
    [InlineData(1024, 768, 960, 1280, 960, 1280, 720)]
    public void screenFitsWideAndNarrowScreens(int w, int h, int rootHeight, int vw, int vh, int bw, int bh)
    {
        Engine.fresh();
        Screen.width = w;
        Screen.height = h;
        BuildSceneUtilC.buildScene();
        WindowManangerC.getInstance().updateScreen();
        UIRoot root = ContainerUtilC.getConainer("UI Root").GetComponent<UIRoot>();
        Assert.Equal(new[] { rootHeight, rootHeight, rootHeight }, new[] { root.manualHeight, root.minimumHeight, root.maximumHeight });
        Assert.Equal(new[] { vw, vh }, new[] { WindowManangerC.V_width, WindowManangerC.V_height });
        // The background may come out one pixel short, allowing for rounding down.
        Assert.InRange(WindowManangerC.bgWidth, bw - 1, bw);
        Assert.InRange(WindowManangerC.bgHeight, bh - 1, bh);
    }

    [Fact]
    public void loaderLoadsEachTypeOnceServesItsCacheAndReportsFailures()
    {
        Engine.fresh();
        LoadManagerC loader = LoadManagerC.getInstance();
        string dll = Path.GetTempFileName();
        // A zip whose code.bytes entry is three bytes, expected back as the DLL's bytes.
        File.WriteAllBytes(dll, Engine.bundle("code.bytes", new byte[] { 1, 2, 3 }));
        Dictionary<int, LoadParamC> got = new Dictionary<int, LoadParamC>();
        LoadParamC second = null;
        LoadStructC failed = null;
        string text = UrlManagerC.GetInlayFilePath("unPackageVersion.txt");
        loader.load(text, LoadParamC.TEXT_TYPE, p => got[LoadParamC.TEXT_TYPE] = p, null);
        // A second request for the same url while the first is pending is expected to get the very
        // same result object.
        loader.load(text, LoadParamC.TEXT_TYPE, p => second = p, null);
        loader.load(UrlManagerC.getModelPath("/images/loading/loading1.jpg"), LoadParamC.TEXTURE_TYPE, p => got[LoadParamC.TEXTURE_TYPE] = p, null);
        loader.load(UrlManagerC.getModelPath("/uiatlas/autoUpdate.ab"), LoadParamC.ATLAS_TYPE, p => got[LoadParamC.ATLAS_TYPE] = p, null);
        loader.load(UpdatePathDefineC.inlayFont, LoadParamC.FONT_TYPE, p => got[LoadParamC.FONT_TYPE] = p, null);
        loader.load(UrlManagerC.GetInlayFilePath("sdkConfig.txt"), LoadParamC.BYTE_TYPE, p => got[LoadParamC.BYTE_TYPE] = p, null);
        loader.load("file://" + dll, LoadParamC.DLL_TYPE, p => got[LoadParamC.DLL_TYPE] = p, null);
        // A missing built-in file: only the failure callback may run, so key 0 must stay absent.
        loader.load(UrlManagerC.GetInlayFilePath("none.txt"), LoadParamC.TEXT_TYPE, p => got[0] = p, l => failed = l);
        // Waits for the six successful types and the failure, or for the 5 second limit.
        Engine.play(() => got.Count == 6 && failed != null);

        Assert.Same(got[LoadParamC.TEXT_TYPE], second);
        // The built-in version file, with its trailing newline.
        Assert.Equal("{\"dll\": 1}\n", second.text);
        Assert.Equal(new[] { 1280, 720 }, new[] { got[LoadParamC.TEXTURE_TYPE].texture.width, got[LoadParamC.TEXTURE_TYPE].texture.height });
        // The loader is expected to compress textures, which the stub records as DXT5.
        Assert.Equal(TextureFormat.DXT5, got[LoadParamC.TEXTURE_TYPE].texture.format);
        Assert.NotNull(got[LoadParamC.ATLAS_TYPE].uiatlas);
        Assert.NotNull(got[LoadParamC.FONT_TYPE].font);
        Assert.Equal(File.ReadAllBytes(Engine.root + "/StreamingAssets/sdkConfig.txt"), got[LoadParamC.BYTE_TYPE].bytes);
        Assert.Equal(new byte[] { 1, 2, 3 }, got[LoadParamC.DLL_TYPE].bytes);
        Assert.False(got.ContainsKey(0));
        Assert.NotNull(failed.www.error);

        LoadParamC cached = null;
        // Served from the cache with no frame played, so the result must already be there when
        // load returns.
        loader.load(text, LoadParamC.TEXT_TYPE, p => cached = p, null);
        Assert.Same(second, cached);
        loader.disposeAll();
    }

    /// <summary>
    /// Android reads built-in files from the jar url and iOS from Raw, others from StreamingAssets;
    /// only iOS uses .os bundles and the ios version file. Saved files go under persistentDataPath
    /// on both devices, elsewhere two folders above dataPath, here /g/hmlResources.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.Android, "jar:file:///g/Game/Game_Data!/assets/", ".ab", "/p/hmlResources", "version_android.txt")]
    [InlineData(RuntimePlatform.IPhonePlayer, "file:///g/Game/Game_Data/Raw/", ".os", "/p/hmlResources", "version_ios.txt")]
    [InlineData(RuntimePlatform.WindowsPlayer, "file:///g/Game/Game_Data/StreamingAssets/", ".ab", "/g/hmlResources", "version_android.txt")]
    public void pathsFollowThePlatform(RuntimePlatform platform, string inlay, string suffix, string saveRoot, string webVersion)
    {
        Engine.fresh();
        Application.platform = platform;
        Application.dataPath = "/g/Game/Game_Data";
        Application.persistentDataPath = "/p";
        SceneData.cdn_server = "cdn.test";
        UrlManagerC.serverRootPath = "/r1";

        Assert.Equal(inlay + "unPackageVersion.txt", UpdatePathDefineC.inlayVersionFile);
        Assert.Equal(inlay + "hmlResources/uiatlas/heiti_font" + suffix, UpdatePathDefineC.inlayFont);
        Assert.Equal(inlay + "hmlResources/work.unity3d", UpdatePathDefineC.inlayWorkFile);
        Assert.Equal(saveRoot + "/work.unity3d", UpdatePathDefineC.localSaveWorkFile);
        Assert.Equal("file://" + saveRoot + "/dllVersion.txt", UpdatePathDefineC.localVersionFile);
        Assert.Equal("http://cdn.test/r1/hmlResources/" + webVersion, UpdatePathDefineC.webVersionFile);
    }

    [Fact]
    public void atlasImageLoadsItsSpriteAndCallsClickFunctionsOnPress()
    {
        Engine.fresh();
        BuildSceneUtilC.buildScene();
        AtlasImageC image = UICreateC.createAtlasImage(container(), "autoUpdate", "cellbg1", 10, 20, 450, 300, 0);
        image.setDepth(4);
        image.setPivot(UIWidget.Pivot.Left);
        UISprite sprite = image.mainContent.GetComponent<UISprite>();
        // The sprite gets its atlas only after the autoUpdate atlas loads, so frames are played
        // until then.
        Engine.play(() => sprite.atlas != null);
        Assert.Equal("cellbg1", sprite.spriteName);
        Assert.Equal(new[] { 450, 300, 4 }, new[] { sprite.width, sprite.height, sprite.depth });
        Assert.Equal(UIWidget.Pivot.Left, sprite.pivot);
        Assert.Equal(new Vector3(10, 20, 0), image.mainContent.transform.localPosition);

        int clicks = 0;
        image.addClickFuntion(go => clicks++);
        UIEventListener listener = image.mainContent.GetComponent<UIEventListener>();
        // A press fires the click once and scales the image to 1.1; the release only restores
        // scale 1, without a second click.
        listener.onPress(image.mainContent, true);
        Assert.Equal(1, clicks);
        Assert.Equal(1.1f, image.mainContent.transform.localScale.x, 3);
        listener.onPress(image.mainContent, false);
        Assert.Equal(1, clicks);
        Assert.Equal(1f, image.mainContent.transform.localScale.x, 3);
    }

    [Fact]
    public void tipWindowShowsItsTextAndItsOkButtonQuits()
    {
        Engine.fresh();
        BuildSceneUtilC.buildScene();
        open("TipsWindowC", WinParamC.ACTION_OPEN, tip("failed"));
        Engine.play(() => true);
        TipsWindowC tips = window<TipsWindowC>();
        Assert.Equal("failed", label(tips, "WindowC").text);
        Assert.Equal("OK", label(tips, "label").text);

        bool quit = false;
        Application.quitting += () => quit = true;
        // The OK button holds the tip's only listener; pressing it is expected to call
        // Application.Quit, which the stub turns into the quitting event.
        UIEventListener ok = tips.gameObject.GetComponentsInChildren<UIEventListener>().Single();
        ok.onPress(ok.gameObject, true);
        Assert.True(quit);
    }

    [Fact]
    public void loadingWindowFitsItsPictureAndMovesItsBar()
    {
        Engine.fresh();
        BuildSceneUtilC.buildScene();
        // Progress 50 of 100, with {1} in the template filled by the value.
        open("LoadingScreenWindowC", WinParamC.ACTION_OPEN, LoadingScreenDataC.getData(100, 50, "{1}%"));
        UITexture picture = null;
        // Plays until the picture has its texture; the assignment keeps the found widget for the
        // checks below.
        Engine.play(() => (picture = container().GetComponentsInChildren<UITexture>().FirstOrDefault())?.mainTexture != null);
        LoadingScreenWindowC loading = window<LoadingScreenWindowC>();
        UISprite bar = loading.gameObject.GetComponentsInChildren<UISprite>().Single(s => s.gameObject.GetComponent<UIWidget>().pivot == UIWidget.Pivot.Left);
        Assert.Equal(WindowManangerC.bgHeight, picture.height);
        // The picture keeps 16:9 at the background height, e.g. 720 gives 720*1280/720 = 1280.
        Assert.Equal((int)(picture.height * 1280f / 720), picture.width);
        // Bar widths are expected at 392 for half, 784 for full and still 5 at zero progress.
        Assert.Equal(392, bar.width);
        Assert.Equal("50%", label(loading, "proTxt").text);

        loading.setProValue(100, 100, "{1}%");
        Assert.Equal(784, bar.width);
        loading.setProValue(0, 100, "text");
        Assert.Equal(5, bar.width);
        // A template without {1} is shown unchanged.
        Assert.Equal("text", label(loading, "proTxt").text);
    }

    [Fact]
    public void localTestSettingsReachTheLauncherThroughSceneData()
    {
        Engine.fresh();
        // initLocalTest is expected to fill SceneData and the url manager with its local settings.
        ServerConfigC.initLocalTest();
        Assert.Equal("testuser", SceneData.userID);
        Assert.StartsWith("http://center.example/hhsy/api/check_session.php?", SceneData.serverURL);
        Assert.Equal("http://cdn.example/hmlResources", UrlManagerC.getUrl());
    }

    [Fact]
    public void codeUpdateTestLoadsTheAutoUpdateScene()
    {
        Engine.fresh();
        bool built = false;
        // A builder that only records the call shows codeUpdateTest loads AutoUpdate on its first
        // frame; the Single load destroys Main, so Find gives null.
        SceneManager.Register("AutoUpdate", () => built = true);
        new GameObject("Main").AddComponent<codeUpdateTest>();
        PlayerLoop.Frame();
        Assert.True(built);
        Assert.Null(GameObject.Find("Main"));
    }

    [Fact]
    public void mapCheckDownloadsItsBundleFromTheCdnThenAddsItsScene()
    {
        Engine.fresh();
        using Cdn cdn = new Cdn();
        cdn.files["/hmlResources/maps/s10101/s10101.ab"] = Engine.bundle("s10101.bytes", new byte[100000]);
        SceneData.cdn_server = cdn.host;
        bool added = false;
        SceneManager.Register("xinshoucun", () => added = true);
        GameObject map = new GameObject("Map");
        // Test on Map is expected to fetch the map bundle from the CDN and then load xinshoucun;
        // Map surviving shows that load did not destroy the scene's objects, as a Single load
        // would.
        map.AddComponent<Test>();
        Engine.play(() => added);
        Assert.True(added);
        Assert.Same(map, GameObject.Find("Map"));
    }
}
