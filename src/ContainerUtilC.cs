/*
 * Looks up a scene object by name; inactive ones are not found.
 */
using UnityEngine;

public class ContainerUtilC
{
	public static GameObject getConainer(string name)
	{
		return GameObject.Find(name);
	}
}
