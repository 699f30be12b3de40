/*
 * Base component for managed windows. Start builds the UI and then shows any stored data.
 * setShowData called earlier only stores the data, because isStart stays false until buildShowItem
 * runs. updateWindowDepth places the window's own panel at a given depth and spaces nested panels
 * above it.
 */
using UnityEngine;

public class WindowC:MonoBehaviour
{
	public string winName;
	public int childIndex;
	public int layer;
	protected int _depth;
	protected UIPanel contentPanel;
	
	protected GameObject content;
	protected object _data;
	
	/// <summary>
	/// Set only by buildShowItem. It stops showData from running on widgets that do not exist yet.
	/// </summary>
	protected bool isStart = false;
	
	/// <summary>
	/// Depth step added for each nesting level of an inner panel.
	/// </summary>
	protected int offsetDepth = 10;
	public WindowC ()
	{
	}
	
	void Start()
	{
		buildShowItem();
		doShowData();
	}
	
	protected virtual void buildShowItem()
	{
		isStart = true;
		content = gameObject;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localPosition = Vector3.zero;
		
		contentPanel = content.AddComponent<UIPanel>();	
		
		contentPanel.depth = _depth;
		contentPanel.startingRenderQueue = _depth;
		contentPanel.renderQueue = UIPanel.RenderQueue.StartAt;
		
		content.transform.localPosition = new Vector3(0,0,0);
		content.transform.localScale = new Vector3(1,1,1);
	}
	
	public void setShowData(object obj)
	{
		_data = obj;
		doShowData();
	}
	
	private void doShowData()
	{
		if(isStart == false)
		{
			return;
		}
		showData(_data);
	}
	
	protected virtual void showData(object obj)
	{
	}
	
	protected void hide()
	{
		
	}
	
	public void dispose()
	{
		MonoBehaviour.Destroy(gameObject);
	}
	
	public void updateWindowDepth(int depth)
	{
		_depth = depth;
		// Before Start there is no panel yet, so only _depth is stored. buildShowItem applies it
		// later.
		if(contentPanel != null)
		{
			contentPanel.depth = _depth;
			contentPanel.startingRenderQueue = _depth;
			contentPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			UIPanel[] pl = gameObject.GetComponentsInChildren<UIPanel>();
			for(int i = 0;i < pl.Length;i++)
			{
				if(pl[i] != contentPanel)
				{
					UIPanel p = pl[i];
					// The offset counts nesting levels below contentPanel. For example, with
					// _depth 100, a panel two levels down gets 100 + 10 * 2, which is 120.
					int offset = 1;
					UIPanel parent = p.parentPanel;
					while(parent != contentPanel)
					{
						parent = parent.parentPanel;
						offset++;
					}
					
					p.depth = _depth+offsetDepth*offset;
					p.startingRenderQueue = _depth+offsetDepth*offset;
					p.renderQueue = UIPanel.RenderQueue.StartAt;
				}
			}
			contentPanel.Refresh();
		}
	}
}
