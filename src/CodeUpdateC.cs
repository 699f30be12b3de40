/*
 * Runs the startup sequence that picks the game's code libraries, loads them and hands control to
 * them. Start sets up the scene and reads the SDK and local settings plus an optional server path
 * list. Next then begins a chain of load callbacks: font, web version, local version, inlay
 * version, protobuf library and work library. Each success callback advances the loading screen
 * and starts the next load. Update keeps polling LoadManagerC until enterGame sets isWwwLoaded.
 * The chosen source is kept in loadDllType, and library load failures fall back to the web copies
 * before an error tip is shown.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public class CodeUpdateC : MonoBehaviour
{
    /// <summary>
    /// These are the library sources: built-in copies, copies saved on the device by an earlier web
    /// download, and copies fetched from the server.
    /// </summary>
    const int INLAY_DLL = 1;
    const int LOCAL_DLL = 2;
    const int WEB_DLL = 3;
    private bool isWwwLoaded;
    private string resPathData;
    const string RES_PATH = "/res_path.txt";
    private long inlayDllVersion = 0L;
    private long localDllVersion = 0L;
    private long webDllVersion = 0L;
    private int resPathLoaded = 0;
    private int loadDllType;

    // Use this for initialization
    IEnumerator Start()
    {
        BuildSceneUtilC.buildScene();
        WindowManangerC.getInstance().updateScreen();
        string sdkconfigPath = UrlManagerC.GetInlayFilePath("sdkConfig.txt");  //获取sdk上的配置信息
        WWW www = new WWW(sdkconfigPath);
        yield return www;
        if (www.isDone && www.error == null)
        {
            // A failed read leaves the SDK config unchanged, and startup goes on.
            ServerConfigC.SdkConfig = www.text;
        }
        SDKPlatformC.Init();
        // These are the default server addresses; LoadLocalConfig may replace them from
        // config.json.
        SceneData.center_server = "game-center.example:9480";
        SceneData.cdn_server = "gamecdn.example";
        LoadLocalConfig();
        string txtUrl = UrlManagerC.GetServerFilePath(RES_PATH);
        www = new WWW(txtUrl);
        yield return www;
        if (www.isDone && www.error == null)
        {
            resPathData = www.text;
            resPathLoaded = 1;
            // The path list is applied only when the SDK reports a channel. On a failed request
            // resPathLoaded is 0 and the default root path stays.
            if (SDKPlatformC.ChannelID != null)
            {
                GetResPath();
            }
        }
        else
        {
            resPathLoaded = 0;
        }
        // Next runs whether or not the path list loaded.
        Next();
    }

    void LoadLocalConfig()
    {
        // Each key in config.json is optional and overrides only its own setting. A missing file,
        // empty text or a non-object JSON value changes nothing.
        string filePath = Application.persistentDataPath + "/config.json";  //获取存储路径
        if (File.Exists(filePath))
        {
            string configStr = File.ReadAllText(filePath);       //读取所有文本
            Debug.Log("\n configStr = " + configStr);
            if (configStr != null && configStr.Length > 0)
            {
                Dictionary<string, object> temp = JsonC.Deserialize(configStr) as Dictionary<string, object>;
                if (temp == null)
                    return;

                if (temp.ContainsKey("center_server"))
                    SceneData.center_server = temp["center_server"] as string;

                if (temp.ContainsKey("cdn_server"))
                    SceneData.cdn_server = temp["cdn_server"] as string;

                if (temp.ContainsKey("channel"))
                    ServerConfigC.channel = temp["channel"] as string;

                // The value is parsed through ToString, so digits work whether JsonC returns them
                // as a number or as a string.
                if (temp.ContainsKey("market"))
                    ServerConfigC.market = int.Parse(temp["market"].ToString());

                // The platform name is matched to the enum ignoring case.
                if (temp.ContainsKey("platform"))
                    SDKPlatformC.CUR_PLATFORM = (SDKPlatformCType)System.Enum.Parse(typeof(SDKPlatformCType), temp["platform"] as string, true);

                Debug.LogFormat("\n center_server = {0} \n cdn_server = {1} \n channel = {2} \n market = {3} \n platform = {4}",
                    SceneData.center_server, SceneData.cdn_server, ServerConfigC.channel, ServerConfigC.market, SDKPlatformC.CUR_PLATFORM);
            }
        }
    }

    void GetResPath()
    {
        // Each line is channel,root or channel,root,version, and lines with other field counts are
        // skipped. For a matching channel, a two-field line sets the root path only while none is
        // set yet, and a three-field line sets it only when its version equals the SDK version. A
        // root of 0 is never used. Example: with channel ch1 and no root yet, the line ch1,r2 sets
        // serverRootPath to /r2.
        var data = resPathData.Split ('\n');
        for (int i = 0; i < data.Length; i++)
        {
            if (data [i] != null)
            {
                var s = data [i].Split (',');
                switch (s.Length)
                {
                    case 2:
                    case 3:
                        if (SDKPlatformC.ChannelID == s [0])
                        {
                            if ((s.Length == 2 ? string.IsNullOrEmpty (UrlManagerC.serverRootPath) : (s [2] == SDKPlatformC.version)) && s [1] != "0")
                            {
                                UrlManagerC.serverRootPath = "/" + s [1];
                            }
                        }
                        break;
                }
            }
        }
    }

    void Next()
    {
        LoadManagerC.getInstance().load(UpdatePathDefineC.inlayFont, LoadParamC.FONT_TYPE, onFontLoaded, onFontError);
    }

    void onFontError(LoadStructC lsc)
    {
        showErrTip(903, lsc.www.url, lsc.www.error);
    }

    void onFontLoaded(LoadParamC lpc)
    {
        MyUISettingC.font = lpc.font;
        WinParamC wc = new WinParamC("LoadingScreenWindowC", WinParamC.ACTION_OPEN, LoadingScreenDataC.getData(100, 10, LangDefineC.getValue(910)));
        WindowManangerC.getInstance().onWinShowHide(wc);
        LoadManagerC.getInstance().load(UpdatePathDefineC.webVersionFile, LoadParamC.TEXT_TYPE, onWebVersionLoaded, onWebVersionError);
    }

    void onWebVersionError(LoadStructC lsc)
    {
        showErrTip(904, lsc.www.url, lsc.www.error);
    }

    void onWebVersionLoaded(LoadParamC lpc)
    {
        Dictionary<string, object> temp = JsonC.Deserialize(lpc.text) as Dictionary<string, object>;
        // The web version file is JSON with a dll entry holding the version number.
        webDllVersion = long.Parse(temp["dll"].ToString());
        WinParamC wc = new WinParamC("LoadingScreenWindowC", WinParamC.ACTION_OPEN, LoadingScreenDataC.getData(100, 20, LangDefineC.getValue(911)));
        WindowManangerC.getInstance().onWinShowHide(wc);
        LoadManagerC.getInstance().load(UpdatePathDefineC.localVersionFile, LoadParamC.TEXT_TYPE, onLocalVersionLoaded, onLocalVersionError);
    }

    void onLocalVersionLoaded(LoadParamC lpc)
    {
        // The local version file holds only the number, in the form that onWorkLoaded writes.
        localDllVersion = long.Parse(lpc.text);
        WinParamC wc = new WinParamC("LoadingScreenWindowC", WinParamC.ACTION_OPEN, LoadingScreenDataC.getData(100, 30, LangDefineC.getValue(912)));
        WindowManangerC.getInstance().onWinShowHide(wc);
        LoadManagerC.getInstance().load(UpdatePathDefineC.inlayVersionFile, LoadParamC.TEXT_TYPE, onInlayVersionLoaded, onInlayVersionError);
    }

    void onLocalVersionError(LoadStructC lsc)
    {
        // A missing saved version counts as 0, so the web or built-in libraries win the comparison
        // that follows.
        localDllVersion = 0L;
        LoadManagerC.getInstance().load(UpdatePathDefineC.inlayVersionFile, LoadParamC.TEXT_TYPE, onInlayVersionLoaded, onInlayVersionError);
    }

    void onInlayVersionError(LoadStructC lsc)
    {
        showErrTip(905, lsc.www.url, lsc.www.error);
    }

    void onInlayVersionLoaded(LoadParamC lpc)
    {
        Dictionary<string, object> temp = JsonC.Deserialize(lpc.text) as Dictionary<string, object>;
        inlayDllVersion = long.Parse(temp["dll"].ToString());
        // Web is chosen only if it is newer than both others, and local only if it is newer than
        // built-in; ties go to the built-in copy. Example: web 5, local 5 and inlay 3 choose
        // LOCAL_DLL, since web is not greater than local.
        if (webDllVersion > localDllVersion && webDllVersion > inlayDllVersion)
        {
            loadDllType = WEB_DLL;
        }else if (localDllVersion > inlayDllVersion)
        {
            loadDllType = LOCAL_DLL;
        }else
        {
            loadDllType = INLAY_DLL;
        }
        WinParamC wc = new WinParamC("LoadingScreenWindowC", WinParamC.ACTION_OPEN, LoadingScreenDataC.getData(100, 40, LangDefineC.getValue(913)));
        WindowManangerC.getInstance().onWinShowHide(wc);
        Debug.Log("type:" + loadDllType);
        
        LoadManagerC.getInstance().load(getLoadProtoDllPath(loadDllType), LoadParamC.DLL_TYPE, onProtobufLoaded, onProtobufError);
    }

    void onProtobufError(LoadStructC lsc)
    {
        // A local or built-in protobuf library that fails switches to the web copy. A failing web
        // copy ends with error tip 906.
        if (loadDllType != WEB_DLL)
        {
            loadDllType = WEB_DLL;
            LoadManagerC.getInstance().load(getLoadProtoDllPath(loadDllType), LoadParamC.DLL_TYPE, onProtobufLoaded, onProtobufError);
        }else
        {
            showErrTip(906, lsc.www.url, lsc.www.error);
        }
    }

    void onProtobufLoaded(LoadParamC lpc)
    {
        // The protobuf library is loaded first, and the work library is then loaded from the same
        // source.
        Assembly.Load(lpc.bytes);
        if (loadDllType == WEB_DLL)
        {
            // Web downloads are saved so the next start can load them as local copies.
            writeToLocal(UpdatePathDefineC.localSaveProtoFile, lpc.www.bytes);
        }
        WinParamC wc = new WinParamC("LoadingScreenWindowC", WinParamC.ACTION_OPEN, LoadingScreenDataC.getData(100, 70, LangDefineC.getValue(914)));
        WindowManangerC.getInstance().onWinShowHide(wc);
        LoadManagerC.getInstance().load(getLoadWorkDllPath(loadDllType), LoadParamC.DLL_TYPE, onWorkLoaded, onWorkError);
    }

    void onWorkError(LoadStructC lsc)
    {
        if (loadDllType != WEB_DLL)
        {
            loadDllType = WEB_DLL;
            // After a work library failure the sequence restarts from the protobuf library, now
            // from the web, so both libraries come from the server.
            LoadManagerC.getInstance().load(getLoadProtoDllPath(loadDllType), LoadParamC.DLL_TYPE, onProtobufLoaded, onProtobufError);
        }else
        {
            showErrTip(907, lsc.www.url, lsc.www.error);
        }
    }

    void onWorkLoaded(LoadParamC lpc)
    {
        Assembly workAssembly = Assembly.Load(lpc.bytes);
        if (loadDllType == WEB_DLL)
        {
            writeToLocal(UpdatePathDefineC.localSaveWorkFile, lpc.www.bytes);
            // The version is written after both libraries are saved, as a plain integer that
            // onLocalVersionLoaded parses on the next start.
            string s = webDllVersion.ToString("0");
            writeToLocal(UpdatePathDefineC.localSaveVersionFile, Encoding.UTF8.GetBytes(s));
        }
        WinParamC wc = new WinParamC("LoadingScreenWindowC", WinParamC.ACTION_OPEN, LoadingScreenDataC.getData(100, 100, LangDefineC.getValue(915)));
        WindowManangerC.getInstance().onWinShowHide(wc);
        enterGame(workAssembly);
    }

    private void enterGame(Assembly assembly)
    {
        // The work library must contain a type named GameEnter, which is added as a component on
        // this object.
        System.Type type = assembly.GetType("GameEnter");
        this.gameObject.AddComponent(type);
        // Stops Update from polling LoadManagerC before its loads are disposed.
        isWwwLoaded = true;
        LoadManagerC.getInstance().disposeAll();
        WinParamC wc = new WinParamC("TipsWindowC", WinParamC.ACTION_CLOSE, null);
        WindowManangerC.getInstance().onWinShowHide(wc);
        wc = new WinParamC("LoadingScreenWindowC", WinParamC.ACTION_CLOSE, null);
        WindowManangerC.getInstance().onWinShowHide(wc);
    }

    void showErrTip(int val,string urlStr,string errStr)
    {
        TipsDataC tdc = new TipsDataC();
        // The tip text joins language entry val with the failing URL and its error, with newline
        // separators between them.
        tdc.des = LanUtilC.StringProfile(LangDefineC.getValue(val), "\n", urlStr, "\n", errStr);
        WinParamC wc = new WinParamC("TipsWindowC", WinParamC.ACTION_OPEN, tdc);
        WindowManangerC.getInstance().onWinShowHide(wc);
    }

    string getLoadProtoDllPath(int type)
    {
        switch (type)
        {
            case WEB_DLL:
                return UpdatePathDefineC.webProtoFile;
            case LOCAL_DLL:
                return UpdatePathDefineC.localProtoFile;
            case INLAY_DLL:
                return UpdatePathDefineC.inlayProtoFile;
            default:
                // Only the three source codes map to paths.
                return string.Empty;
        }
    }

    string getLoadWorkDllPath(int type)
    {
        switch (type)
        {
            case WEB_DLL:
                return UpdatePathDefineC.webWorkFile;
            case LOCAL_DLL:
                return UpdatePathDefineC.localWorkFile;
            case INLAY_DLL:
                return UpdatePathDefineC.inlayWorkFile;
            default:
                return string.Empty;
        }
    }

    void writeToLocal(string path,byte[] bytes)
    {
        // An empty array writes nothing. Otherwise the directory is created if needed, and any old
        // file is deleted before writing.
        if (bytes.Length > 0)
        {
            FileInfo dllFile = new FileInfo(path);
            if (!dllFile.Directory.Exists)
            {
                dllFile.Directory.Create();
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.WriteAllBytes(path, bytes);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!isWwwLoaded)
        {
            // Polling stops once enterGame has set isWwwLoaded and disposed the loads.
            LoadManagerC.getInstance().check();
        }
    }
}
