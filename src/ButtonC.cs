/*
 * Builds a button from an atlas image background and a centered text label, both created under
 * content. Clicks are passed through to the image, and setDepth puts the label one layer above the
 * background so the text draws on top.
 */
using UnityEngine;

public class ButtonC : DisplayObjectC
{
    private AtlasImageC aic;
    private UILabel txt;

    public ButtonC(GameObject go)
        : base(go)
    {
        buildShowItem();
    }

    protected override void buildShowItem()
    {
        base.buildShowItem();
        aic = UICreateC.createAtlasImage(content, "autoUpdate", "Button_defaultImage", 0, 0, 120, 45, 0f);
        txt = UICreateC.createLabel(content, "label", 0, 0, 100, 30, 20);
        txt.pivot = UIWidget.Pivot.Center;
        txt.gameObject.transform.localPosition = Vector3.zero;
    }

    public void setColor(Color c)
    {
        txt.color = c;
    }

    public void setTxt(string str)
    {
        txt.text = str;
    }

    public override void setDepth(int d)
    {
        base.setDepth(d);
        aic.setDepth(d);
        txt.depth = d + 1;
    }

    public void addClickFuntion(UIEventListener.VoidDelegate value)
    {
        aic.addClickFuntion(value);
    }
}
