/*
 * Carries the message text that TipsWindowC displays.
 */
using UnityEngine;

public class TipsDataC
{
	public string des;
	public TipsDataC ()
	{
	}
}
