/*
 * Downloads resources by URL with WWW and caches the decoded results, as a lazily created
 * singleton. load answers from the cache at once, or else attaches its callbacks to a pending
 * request for that URL, creating the request if none exists. Nothing completes by itself: check
 * must be polled repeatedly. Each poll fires the error or completion callbacks, stores finished
 * results through genParam and drops settled requests. disposeAll releases every cached result and
 * sets the cache to null.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadManagerC
{
	
	private List<LoadStructC> list;
	private Dictionary<string,LoadParamC> dic;
	
	private static LoadManagerC _instance;
	
	public LoadManagerC ()
	{
	}

	public static LoadManagerC getInstance()
	{
		if(_instance == null)
		{
			_instance = new LoadManagerC();
			_instance.init();
		}
		return _instance;
	}
	
	public void init()
	{
		list = new List<LoadStructC>();
		dic = new Dictionary<string, LoadParamC>();
	}
	

	
	public void load(string url,int type,completeDelegateC comFun,errorDelegateC errorFun)
	{
		// On a cache hit the completion callback runs synchronously inside load, and errorFun is
		// never kept.
		if(dic.ContainsKey(url))
		{
			if(comFun != null)
			{
				comFun(dic[url]);
			}
			
			return;
		}
		LoadStructC lsc = getLoadStruct(url);
		// When several callers share a pending URL, the type passed last decides how genFromWww
		// decodes the result.
		lsc.type = type;
		if(comFun != null)
		{
			lsc.comFuns.Add(comFun);
		}
		if(errorFun != null)
		{
			lsc.errorFuns.Add(errorFun);
		}
	}
	
	/** 取得一个加载结构 **/
	private LoadStructC getLoadStruct(string url)
	{
		// A linear search lets concurrent loads of one URL share a single WWW and one callback
		// list.
		for (int i = 0; i < list.Count;i++)
		{
			if(list[i].url == url)
			{
				return list[i];
			}
		}
		
		LoadStructC  lsc = new LoadStructC();
		lsc.url = url;
		
		// The download starts as soon as the WWW is constructed, before any callback is
		// registered.
		lsc.www = new WWW(url);
		
		list.Add(lsc);
		
		return lsc;
	}
	

	
	public void check()
	{
		for(int i = 0;i < list.Count;i++)
		{						
			// The error is tested before isDone, so a failed request goes only to the error
			// callbacks. Those callbacks receive the raw LoadStructC, not a LoadParamC.
			if(list[i].www.error != null)
			{
				for (int j = 0; j < list[i].errorFuns.Count;j++)
				{
					list[i].errorFuns[j](list[i]);
				}
				
				Debug.Log("check:"+list[i].www.url + "   "+list[i].www.error);
				list[i].www.Dispose();
				list.RemoveAt(i);
				// Steps back after RemoveAt so the element shifted into slot i is not skipped.
				i--;
			}
			else if(list[i].www.isDone == true)
			{
				
				LoadParamC lpc = genParam(list[i]);
				
				for (int j = 0; j < list[i].comFuns.Count;j++)
				{
					list[i].comFuns[j](lpc);
				}
				
				list[i].www.Dispose();

				list.RemoveAt(i);
				i--;
			}
		}
	}
	
	private LoadParamC genParam(LoadStructC lsc)
	{		
		// Removes any existing entry first, because Dictionary.Add throws on a duplicate key.
		if(dic.ContainsKey(lsc.url))
		{
			dic.Remove(lsc.url);
		}
		
		LoadParamC lpc = new LoadParamC();
		lpc.genFromWww(lsc);
		
		dic.Add(lsc.url,lpc);
		
		return lpc;
	}
	
	public void disposeAll()
	{
		foreach (KeyValuePair<string,LoadParamC> kvp in dic)
		{
			kvp.Value.dispose();
		}
		
		dic = null;
	}
}
