/*
 * Static platform, channel and version; Init copies the last two from the JSON object in
 * ServerConfigC.SdkConfig, or leaves them unchanged if it does not parse.
 */
using System.Collections.Generic;

public enum SDKPlatformCType
{
	NONE,
	ANDROID,
	IOS
}

public class SDKPlatformC
{
	public static SDKPlatformCType CUR_PLATFORM = SDKPlatformCType.NONE;
	public static string ChannelID;
	public static string version;

	/** 从sdkConfig.txt读取渠道号和版本 **/
	public static void Init()
	{
		Dictionary<string, object> temp = JsonC.Deserialize(ServerConfigC.SdkConfig) as Dictionary<string, object>;
		if (temp == null)
			return;
		// A missing key throws KeyNotFoundException.
		ChannelID = temp["ChannelID"].ToString();
		version = temp["version"].ToString();
	}
}
