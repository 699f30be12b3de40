using UnityEngine;

public class UpdatePathDefineC
{
	private static string _inlayFont = string.Empty;
	private static string _webVersionFile = string.Empty;
	private static string _localVersionFile = string.Empty;
	private static string _inlayVersionFile = string.Empty;
	
	public UpdatePathDefineC()
	{
	}
	
	public static string webVersionFile
	{
		get
		{
			// Once cached, this path ignores later serverRootPath changes, even though getUrl
			// itself resets when that value changes.
			if(_webVersionFile == string.Empty)
			{
				// The OSX editor counts as iOS here, so the editor asks for the iOS version file.
				if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
				{
					_webVersionFile = UrlManagerC.getUrl()+"/version_ios.txt";
				}
				else
				{
					_webVersionFile = UrlManagerC.getUrl()+"/version_android.txt";
				}
			}
			return _webVersionFile;
		}
	}
	
	public static string localVersionFile
	{
		get
		{
			if(_localVersionFile == string.Empty)
			{
				_localVersionFile = UrlManagerC.ResourcesLoadRootPath() + "/dllVersion.txt";
			}
			return _localVersionFile;
		}
	}

	public static string inlayVersionFile
	{
		get
		{
			if(_inlayVersionFile == string.Empty)
			{
				_inlayVersionFile = UrlManagerC.GetInlayFilePath("unPackageVersion.txt");
			}
			return _inlayVersionFile;
		}
	}
	
	public static string inlayFont
	{
		get
		{
			if(_inlayFont == string.Empty)
			{
				// The Android branch and the fallback build the same .ab path. Only iOS and the
				// OSX editor use the .os font.
				if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
				{
					_inlayFont = UrlManagerC.GetInlayFilePath(UrlManagerC.resName+"/uiatlas/heiti_font.os");
				}
				else if(Application.platform == RuntimePlatform.Android)
				{
					_inlayFont = UrlManagerC.GetInlayFilePath(UrlManagerC.resName+"/uiatlas/heiti_font.ab");
				}
				else
				{
					_inlayFont = UrlManagerC.GetInlayFilePath(UrlManagerC.resName+"/uiatlas/heiti_font.ab");
				}
			}
			return _inlayFont;
		}
	}
	
	public static string localSaveVersionFile
	{
		get
		{
			return UrlManagerC.ResourcesSaveRootPath() + "/dllVersion.txt";
		}
	}
	
	public static string localSaveProtoFile
	{
		get
		{
			return UrlManagerC.ResourcesSaveRootPath() + "/message_protobuf.unity3d";
		}
	}
	
	public static string localSaveWorkFile
	{
		get
		{
			return UrlManagerC.ResourcesSaveRootPath() + "/work.unity3d";
		}
	}
	
	public static string localProtoFile
	{
		get
		{
			return UrlManagerC.ResourcesLoadRootPath() + "/message_protobuf.unity3d";
		}
	}

	public static string localWorkFile
	{
		get
		{
			return UrlManagerC.ResourcesLoadRootPath()  + "/work.unity3d";
		}
	}	
	
	public static string webProtoFile
	{
		get
		{
			return UrlManagerC.getUrl()+ "/message_protobuf.unity3d";
		}
	}

	public static string webWorkFile
	{
		get
		{
			return UrlManagerC.getUrl()+ "/work.unity3d";
		}
	}
	
	public static string inlayProtoFile
	{
		get
		{
			// getModelPath prefixes resName, so this is the packaged
			// hmlResources/message_protobuf.unity3d.
			return UrlManagerC.getModelPath("/message_protobuf.unity3d");
		}
	}
	
	public static string inlayWorkFile
	{
		get
		{
			return UrlManagerC.getModelPath("/work.unity3d");
		}
	}
}
