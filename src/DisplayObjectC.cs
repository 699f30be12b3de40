/*
 * Base for UI elements that own one GameObject, content, which is created from the parent passed
 * to the constructor. It caches position, depth and active state, and forwards changes to content
 * when content exists. Subclasses build their parts by overriding buildShowItem and calling it
 * from their own constructors, since this constructor does not call it.
 */
using UnityEngine;

public class DisplayObjectC
{
    protected GameObject content;
    protected GameObject _parent;
    protected int _depth;
    protected float _posX;
    protected float _posY;
    protected float _posZ;
    private bool _isActive = true;
    protected bool isDispose = false;

    public DisplayObjectC(GameObject go)
    {
        content = UICreateC.createGameObject(go);
        _parent = go;

    }

    protected virtual void buildShowItem()
    {

    }

    public string name
    {
        get { return content.name; }
        set { content.name = value; }
    }

    public GameObject parent
    {
        get { return _parent; }
    }

    public virtual void setParent(Transform p)
    {
        // Only the transform parent changes; _parent still holds the object given to the
        // constructor.
        mainContent.transform.parent = p;
    }

    public GameObject mainContent
    {
        get { return content; }
    }

    public virtual void setLocation(float posX,float posY)
    {
        setLocation(posX, posY, 0);
    }

    public virtual void setLocation(float posX,float posY,float posZ)
    {
        _posX = posX;
        _posY = posY;
        _posZ = posZ;
        if (content != null)
        {
            content.transform.localPosition = new Vector3(posX, posY, posZ);
        }
    }

    public void setSacle(float sx,float sy)
    {
        if (content != null)
        {
            // Z scale is always set to 1.
            content.transform.localScale = new Vector3(sx, sy, 1);
        }
    }

    public virtual void dispose()
    {
        // isDispose is set before content is destroyed, and the content reference itself is not
        // cleared.
        isDispose = true;
        GameObject.Destroy(content);
    }

    public virtual void setEnable(bool value)
    {
        _isActive = value;
        if (content != null)
        {
            content.SetActive(value);
        }
    }

    public bool isActive
    {
        get { return _isActive; }
    }

    public virtual void setDepth(int value)
    {
        _depth = value;
    }

    public virtual int depth
    {
        get { return _depth; }
        // The setter goes through the virtual setDepth, so subclass overrides also update their
        // widgets.
        set { setDepth(value); }
    }
}
