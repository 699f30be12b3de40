/*
 * Singleton that creates, tracks and stacks windows, and fits the UI to the screen. onWinShowHide
 * routes each request. openWindow creates a GameObject under uiContainer with the registered
 * component, or refreshes an already open window. resortLayer orders shown windows by layer and
 * then by creation order and gives them depths. updateScreen sets the UIRoot height and derives
 * the virtual screen size and the bgWidth and bgHeight that SimpleBgC uses.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class WindowManangerC
{
	public static int DEFAULT_WIDTH = 1280;
	public static int DEFAULT_HEIGHT = 720;
	
	public static int DEFAULT_H_WIDTH = 640;
	public static int DEFAULT_H_HEIGHT = 360;
	
	public static int V_width = 1280;
	public static int V_height = 720;
	
	public static int bgWidth = 1280;
	public static int bgHeight = 720;
	/// <summary>
	/// Window names usable by openWindow. Any other name throws KeyNotFoundException when opened.
	/// </summary>
	private Dictionary<string, Type> moduleDic = new Dictionary<string, Type>();
	
	private List<WindowC> showList = new List<WindowC>();
	
	private static WindowManangerC _instance;
	private static int childIndex = 0;
	public WindowManangerC ()
	{
		moduleDic.Add("LoadingScreenWindowC", typeof(LoadingScreenWindowC));
		moduleDic.Add("TipsWindowC", typeof(TipsWindowC));
	}
	
	public static WindowManangerC getInstance()
	{
		if(_instance == null)
		{
			_instance = new WindowManangerC();
		}
		
		return _instance;
	}
	
	public void onWinShowHide(WinParamC param)
	{
		if(param.action == WinParamC.ACTION_OPEN)
		{
			openWindow(param.type,param.data);
			return;
		}
		
		if(param.action == WinParamC.ACTION_CLOSE)
		{
			hideWindow(param.type);
			return;
		}
		
		WindowC win = getShowWindow(param.type);
		if(win == null)
		{
			openWindow(param.type,param.data);
		}
		else
		{
			// An AUTO request for a window that is already shown closes it.
			hideWindow(param.type);
		}
	}
	
	//打开一个窗口
	private void openWindow(string winName,object obj)
	{
		WindowC win = getShowWindow(winName);
		if(win == null)
		{
			Type t = moduleDic[winName];
			
			GameObject go = ContainerUtilC.getConainer("uiContainer");
			
			GameObject g = UICreateC.createGameObject(go,0,0,0);
			g.tag = go.tag;
			g.name = winName;
			win = g.AddComponent(moduleDic[winName]) as WindowC;
			win.winName = winName;
			// The component has not started yet, so the data is only stored and is shown when
			// Start runs.
			win.setShowData(obj);
			// This counter only grows, so windows opened later sort after, and stack above,
			// earlier ones in the same layer.
			win.childIndex = childIndex;
			childIndex++;
			showList.Add(win);
			
			resortLayer();
		}
		else
		{
			win.setShowData(obj);
		}
	}
	
	//关闭一个窗口
	public void hideWindow(string winName)
	{
		WindowC win = getShowWindow(winName);
		if(win != null)
		{
			win.dispose();
			showList.Remove(win);
		}
		// Depths are recomputed even if no window was found.
		resortLayer();
	}
	
	private WindowC getShowWindow(string winName)
	{
		for (int i = 0; i < showList.Count;i++)
		{
			if(showList[i].winName == winName)
			{
				return showList[i];
			}
		}
		return null;
	}
	
	public void resortLayer()
	{
		showList.Sort(sortList);
		
		// Starting at -1 makes the first window reset the counter, so each layer's first window
		// gets the layer value itself.
		int layer = -1;
		int num = 0;
		for (int i = 0; i < showList.Count;i++)
		{
			if(showList[i].layer != layer)
			{
				layer = showList[i].layer;
				num = 0;
			}
			// Example: three windows in layer 0 get depths 0, 50 and 100.
			showList[i].updateWindowDepth(layer+num*50);
			num++;
		}
	}
		
	private int sortList(WindowC a,WindowC b)
	{
		if(a.layer > b.layer)
		{
			return 1;
		}
		else if(a.layer < b.layer)
		{
			return -1;
		}
		else
		{
			if(a.childIndex > b.childIndex)
			{
				return 1;
			}
			// Windows with equal layer and equal childIndex compare as 0.
			return a.childIndex < b.childIndex ? -1 : 0;
		}
	}
	
	public void updateScreen()
	{
		GameObject com = ContainerUtilC.getConainer("UI Root");
	
		UIRoot uiRoot = com.GetComponent<UIRoot>();

		if(uiRoot == null)
		{
			return;
		}

		float r2 = Screen.width*1.0f/Screen.height;
		float scale = 0;
		
		// Screens as wide as about 16:9 or wider keep height 720. Example: 2340x1080 gives scale
		// 1.5, V_width 1560, V_height 720, and bg 1280x720.
		if(r2 >= 1.77f)//1.7778
		{
			uiRoot.scalingStyle = UIRoot.Scaling.Flexible;
			uiRoot.manualHeight = DEFAULT_HEIGHT;
			uiRoot.minimumHeight = DEFAULT_HEIGHT;
			uiRoot.maximumHeight = DEFAULT_HEIGHT;

			scale = Screen.height*1.0f/DEFAULT_HEIGHT;
		}
		else
		{
			uiRoot.scalingStyle = UIRoot.Scaling.Flexible;
			// Narrower screens keep width 1280. Example: 1024x768 gives scale 0.8, height 960, V
			// 1280x960 and bgHeight (int)(1280/1.7778), which is 719.
			scale = Screen.width*1.0f/DEFAULT_WIDTH;
			int h = (int)(Screen.height/scale);
			uiRoot.manualHeight = h;
			uiRoot.minimumHeight = h;
			uiRoot.maximumHeight = h;
		}
		
		V_width = (int)(Screen.width/scale);
		V_height = (int)(Screen.height/scale);

		float r3 = V_width*1.0f/V_height;
		float r4 = 1.7778f;
		
		// The background is fitted to 16:9 inside the virtual screen: height-limited when the
		// screen is wider, width-limited otherwise.
		if(r3 > r4)
		{
			bgWidth = (int)(V_height*r4);
			bgHeight = V_height;
		}
		else
		{
			bgWidth = V_width;
			bgHeight = (int)(V_width/r4);
		}
		
	}
}
