/// <summary>
/// Joins strings, and fills one-based placeholders in order, so "{1} of {2}" with "3", "5" gives "3
/// of 5".
/// </summary>
public class LanUtilC
{
	public static string StringProfile(params string[] strs)
	{
		return string.Concat(strs);
	}

	/** 用参数替换{1}、{2}... **/
	public static string formateStr(string str, params string[] args)
	{
		for (int i = 0; i < args.Length; i++)
		{
			str = str.Replace("{" + (i + 1) + "}", args[i]);
		}
		return str;
	}
}
