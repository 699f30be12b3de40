/*
 * Parses JSON with Newtonsoft.Json; null input and any JsonException, such as malformed text or a
 * top-level array, give null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class JsonC
{
	/** JSON对象返回Dictionary<string, object>，否则返回null **/
	public static object Deserialize(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			return JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
		}
		catch (JsonException)
		{
			return null;
		}
	}
}
