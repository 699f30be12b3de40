using System;
using UnityEngine;

public class UrlManagerC
{
	public static string resName = "hmlResources";

	/** 本地（内置）资源路径固定部分 **/
	private const string FIX_ANDROID_P = "jar:file://";
	private const string FIX_FILE_PATH = "file://";
	private const string FIX_ANDROID_END = ".ab";
	private const string FIX_WEB_END = ".ab";
	private const string FIX_IPHONE_END = ".os";
	private const string FIX_ANDROID_S = "!/assets/";
	private const string FIX_WEB_S = "/StreamingAssets/";
	private const string FIX_IPHONE_S = "/Raw/";
	/** 保存资源中的强更目录 （本地和服务器都用）**/
	private const string FIX_RESOURCE = "/hmlResources";
	/** 服务器路径 **/
	private const string FIX_HTTP = "http://";
	private static string serverResourcesPath = string.Empty;

	public UrlManagerC ()
	{
	}
	
	public static string GetInlayFilePath(string path)
	{
		string url = string.Empty;

		if(Application.platform == RuntimePlatform.Android)
		{
			url = LanUtilC.StringProfile(FIX_ANDROID_P,Application.dataPath,FIX_ANDROID_S,path);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = LanUtilC.StringProfile(FIX_FILE_PATH,Application.dataPath,FIX_IPHONE_S,path);
		}
		else
		{
			url = LanUtilC.StringProfile(FIX_FILE_PATH,Application.dataPath,FIX_WEB_S,path);
		}
		return url;
	}
	
	public static string getModelPath(string p)
	{
		return GetInlayFilePath(resName+p);
	}
	
	
	/// <summary>
	/// The OSX editor gets the iOS .os suffix. Android and the fallback both get .ab.
	/// </summary>
	public static string fixFileSuffix(string path)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			return LanUtilC.StringProfile(path,FIX_IPHONE_END);
		}
		if(Application.platform == RuntimePlatform.Android)
		{
			return LanUtilC.StringProfile(path,FIX_ANDROID_END);
		}
		return LanUtilC.StringProfile(path,FIX_WEB_END);
	}
	
	public static string GetServerFilePath(string path)
	{
		return getUrl()+path;
	}
	
	/** 资源保存路径(存version用)  **/
	public static string  ResourcesSaveRootPath()
	{
		string filePath = string.Empty;
		//Android
		if(Application.platform == RuntimePlatform.Android)
		{
				filePath =  LanUtilC.StringProfile(Application.persistentDataPath,FIX_RESOURCE);
		}
		//pc
		else if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			filePath = getLocalResourcePath();
		}
		//pc editor
		else if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			filePath =  getLocalResourcePath();
		}
		//IOS
		else if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
				filePath =  LanUtilC.StringProfile(Application.persistentDataPath,FIX_RESOURCE);
		}
		return filePath;
	}
	
	/** 资源储存路径(加载用，需已FIX_FILEPATH为前缀)  **/
	public static string ResourcesLoadRootPath()
	{
		string savePath = ResourcesSaveRootPath();
		string s = "";
		if(Application.platform == RuntimePlatform.Android)
		{
			s = LanUtilC.StringProfile(FIX_FILE_PATH,savePath);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			s = LanUtilC.StringProfile(FIX_FILE_PATH,savePath);
		}
		else
		{
			s = LanUtilC.StringProfile(FIX_FILE_PATH,savePath);
		}
		return s;
	}

	private static string getLocalResourcePath()
	{
		// This drops the last two path segments of dataPath, for example from
		// "C:/Game/Bin/Game_Data" to "C:/Game/Bin" and then to "C:/Game". That result is then
		// passed with FIX_RESOURCE to StringProfile.
		string filePath = Application.dataPath.Substring(0,Application.dataPath.LastIndexOf("/"));
		filePath = LanUtilC.StringProfile(filePath.Substring(0,filePath.LastIndexOf("/")),FIX_RESOURCE);
		return filePath;
	}
	
	/** 取得http://IP(IP:server.pm)   **/
	public static string getUrl()
	{
		// The value is built from FIX_HTTP, cdn_server, serverRootPath and FIX_RESOURCE, in that
		// order, and then reused until serverRootPath is set again.
		if(serverResourcesPath == string.Empty)
		{
				serverResourcesPath = LanUtilC.StringProfile(FIX_HTTP,SceneData.cdn_server,serverRootPath,FIX_RESOURCE);
		}
		
		return serverResourcesPath;
	}
	
	public static string serverRootPath
	{
		get
		{
			return SceneData.serverRootPath;
		}
		set
		{
				SceneData.serverRootPath = value;
			// Clearing the cache makes the next getUrl call rebuild the base with the new root.
			serverResourcesPath = string.Empty;
		}
	}
}
