// Stand-in for the NGUI widget library: the members the launcher calls. Widgets keep their settings and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Pivot pivot = Pivot.Center;
    public int depth;
    public int width = 100;
    public int height = 100;
    public bool autoResizeBoxCollider;
    public Color color;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>
    /// Empty in this stub; NGUI's MakePixelPerfect resizes the widget to the native size of its
    /// sprite or texture.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
    public Type type;
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Effect { None, Shadow, Outline, Outline8 }

    public string text = "";
    public int fontSize;
    public UIFont bitmapFont;
    public Overflow overflowMethod;
    public Effect effectStyle;
    public Color effectColor;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Shader shader;
}

public class UIPanel : MonoBehaviour
{
    public enum RenderQueue { Automatic, StartAt, Explicit }

    public int depth;
    public int startingRenderQueue = 3000;
    public RenderQueue renderQueue;

    /** The nearest panel above this one. */
    public UIPanel parentPanel
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIPanel p = t.gameObject.GetComponent<UIPanel>();
                if (p != null) return p;
            }
            return null;
        }
    }

    /// <summary>
    /// Empty in this stub; NGUI's Refresh rebuilds the panel's draw calls.
    /// </summary>
    public void Refresh() { }
}

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
}

/** A press reaches a widget by a call of onPress, as NGUI's camera makes it. */
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}
