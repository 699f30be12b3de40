/*
 * Shows one sprite from a UI atlas loaded by URL, with optional click handlers. The constructor
 * creates the sprite widget at once. setAltas starts an asynchronous atlas load, and onImgLoaded
 * then applies the atlas, sprite name and size. Handlers are kept in list, and checkListener
 * attaches an event listener and a box collider to the widget. Its onPress calls the handlers and
 * scales the content while the sprite is held.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasImageC : DisplayObjectC
{
    List<UIEventListener.VoidDelegate> list;
    private UISprite widget;
    private UIEventListener listener;
    private BoxCollider box;
    private int _w, _h;
    private string _url;
    private string atlas;
    private string spiteName;

    public AtlasImageC(GameObject go)
        : base(go)
    {
        // The list must exist before buildShowItem runs, because buildWidget reads list.Count.
        list = new List<UIEventListener.VoidDelegate>();
		buildShowItem();
    }

    protected override void buildShowItem()
    {
        base.buildShowItem();
        buildWidget();
    }

    public void addClickFuntion(UIEventListener.VoidDelegate value)
    {
        checkListener();
        // Adding the same delegate twice keeps a single entry.
        if (list.IndexOf(value) == -1)
        {
            list.Add(value);
        }
    }

    private void buildWidget()
    {
        if (widget == null)
        {
            widget = mainContent.AddComponent<UISprite>();
            widget.pivot = UIWidget.Pivot.Center;
            widget.depth = _depth;
            widget.type = UIBasicSprite.Type.Sliced;
            // Handlers added before the widget existed get their listener and collider here.
            if (list.Count > 0)
            {
                checkListener();
            }
        }
    }

    public void setPivot(UIWidget.Pivot p)
    {
        if (widget != null)
        {
            widget.pivot = p;
        }
    }

    public void setSize(int w, int h)
    {
        _w = w;
        _h = h;
        if (widget != null)
        {
            widget.SetDimensions(_w, _h);
        }
    }

    private void checkListener()
    {
        if (widget == null)
            return;
        if (listener == null)
        {
            listener = UIEventListener.Get(widget.gameObject);
            listener.onPress = onPress;
            box = widget.gameObject.AddComponent<BoxCollider>();
            // The collider starts at the widget's current size, and autoResizeBoxCollider keeps it
            // matched when the widget is resized.
            box.size = new Vector3(widget.width, widget.height, 0);
            widget.autoResizeBoxCollider = true;
        }
        else
        {
            // Later calls only re-enable the existing listener and collider.
            listener.enabled = true;
            box.enabled = true;
        }
    }

    public void setAltas(string atlas,string spiteName)
    {
        this.atlas = atlas;
        this.spiteName = spiteName;
        _url = UrlManagerC.getModelPath("/uiatlas/" + UrlManagerC.fixFileSuffix(atlas));
        LoadManagerC.getInstance().load(_url, LoadParamC.ATLAS_TYPE, onImgLoaded, null);
    }

    void onImgLoaded(LoadParamC lpc)
    {
        buildWidget();
        widget.atlas = lpc.uiatlas;
        widget.spriteName = spiteName;
        // A stored size of exactly 1 by 1 means use the sprite's own size, which is then saved in
        // _w and _h. Any other size given through setSize is applied as stored.
        if (_w == 1 && _h == 1)
        {
            widget.MakePixelPerfect();
            _w = widget.width;
            _h = widget.height;
        }else
        {
            widget.SetDimensions(_w, _h);
        }
    }

    protected virtual void onPress(GameObject go, bool state)
    {
        // Handlers run only on press down; release only resets the scale.
        if(state)
        {
            for (int i=0;i<list.Count;i++)
            {
                list[i](go);
            }
        }
        mainContent.transform.localScale = Vector3.one*(state?1.1f:1.0f);
    }

    public override void setDepth(int d)
    {
        base.setDepth(d);
        if (widget != null)
        {
            widget.depth = d;
        }
    }
}
