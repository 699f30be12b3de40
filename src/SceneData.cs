/// <summary>
/// Process-wide settings for servers, channel, platform, session and chat endpoints; this class
/// never assigns them, so each is null or zero until other code does, as the tests do with
/// cdn_server.
/// </summary>
public class SceneData
{
	public static string center_server;
	public static string cdn_server;
	public static string serverRootPath;
	public static string channel;
	public static int market;
	public static string paltform;
	public static string sign;
	public static int isp;
	public static string ip;
	public static string flag;
	public static string time;
	public static string key;
	public static string serverURL;
	public static string sId;
	public static string userID;
	public static string single_server;
	public static int single_port;
	public static string single_chatServer;
	public static int single_chatPort;
}
