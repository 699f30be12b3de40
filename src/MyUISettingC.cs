/*
 * Holds the shared UI font, which CodeUpdateC assigns once it loads.
 */
using UnityEngine;

public class MyUISettingC
{
    public static UIFont font;

	public MyUISettingC()
	{
	}
}
