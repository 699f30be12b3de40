/*
 * Defines the completion and error callback signatures and the record for one pending download:
 * its URL, WWW, type code and the callback lists shared by every caller waiting on that URL.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void completeDelegateC(LoadParamC lpc);
public delegate void errorDelegateC(LoadStructC lsc);

public class LoadStructC
{
	public string url;
	public WWW www;
	public int type;
	
	public List<completeDelegateC> comFuns = new List<completeDelegateC>();
	public List<errorDelegateC> errorFuns = new List<errorDelegateC>();
	public LoadStructC ()
	{
	}
}
