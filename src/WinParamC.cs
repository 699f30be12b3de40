/// <summary>
/// Describes a request to open, close or toggle a window by its registered type name, together with
/// the data to show. WindowManangerC.onWinShowHide consumes it.
/// </summary>
public class WinParamC
{
	/// <summary>
	/// ACTION_AUTO toggles: it opens the window if it is not shown and closes it if it is.
	/// </summary>
	public const int ACTION_AUTO = 0;
	public const int ACTION_OPEN = 1;
	public const int ACTION_CLOSE = 2;
	
	public string type;
	public int action;
	public object data;
	
	public WinParamC (string type,int action = ACTION_AUTO,object data = null)
	{
		this.type = type;
		this.action = action;
		this.data = data;
	}
	
	public static WinParamC getWinParam(string type)
	{
		return getWinParam(type, WinParamC.ACTION_AUTO, null);
	}
	
	public static WinParamC getWinParam(string type, int action = WinParamC.ACTION_AUTO)
	{
		return getWinParam(type, action, null);
	}
	
	public static WinParamC getWinParam(string type,int action = WinParamC.ACTION_AUTO, object data = null)
	{
		return new WinParamC(type, action, data);
	}
}
