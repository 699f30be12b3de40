/*
 * Shows a full-screen background with a progress bar, a tip line and a percentage label. showData
 * takes a LoadingScreenDataC, and setProValue turns its value and maximum into a bar width and a
 * percentage. LoadingScreenDataC.getData hands out one shared instance, so each call overwrites
 * the values from the previous call.
 */
using UnityEngine;

public class LoadingScreenWindowC : WindowC
{
    private SimpleBgC sbg;
    private AtlasImageC barBg;
    private AtlasImageC barSp;
    private UILabel tipsTxt;
    private UILabel proTxt;
    private int maxLen;

    public LoadingScreenWindowC()
    {

    }

    protected override void buildShowItem()
    {
        base.buildShowItem();
        sbg = UICreateC.createSimpleBgC(content, null, 0, 0, WindowManangerC.bgWidth, WindowManangerC.bgHeight, 0f);
        sbg.resetBgSize = true;
        sbg.setUrl("loading/loading1.jpg");

        // The bar sits 80 units up from -V_height / 2, and the two labels go 30 units above and
        // below it.
        int posY = -WindowManangerC.V_height / 2 + 80;
        barBg = UICreateC.createAtlasImage(content, "autoUpdate", "progressBar_bg4", 0, 0, 1, 1, 0f);
        barBg.setDepth(2);
        barBg.setSize(830, 29);
        barBg.setLocation(0, posY);
        barSp = UICreateC.createAtlasImage(content, "autoUpdate", "progressBar_fg4", 0, 0, 1, 1, 0f);
        barSp.setDepth(3);
        barSp.setSize(784, 15);
        barSp.setLocation(0, posY);
        // With a left pivot, the fill grows to the right as setSize widens it.
        barSp.setPivot(UIWidget.Pivot.Left);
        maxLen = 784;

        tipsTxt = UICreateC.createLabel(content, string.Empty, 0, 0, 830, 30, 20);
        tipsTxt.pivot = UIWidget.Pivot.Center;
        tipsTxt.effectStyle = UILabel.Effect.Outline8;
        tipsTxt.effectColor = Color.black;
        tipsTxt.transform.localPosition = new Vector3(0, posY + 30, 0);
        proTxt = UICreateC.createLabel(content, "proTxt", 0, 0, 430, 30, 20);
        proTxt.pivot = UIWidget.Pivot.Center;
        proTxt.effectStyle = UILabel.Effect.Outline8;
        proTxt.effectColor = Color.black;
        proTxt.transform.localPosition = new Vector3(0, posY - 30, 0);
        setProValue(2, 100, "{1}%");
    }

    private void onCloseClick(GameObject go)
    {
        Debug.Log("onCloseClick");
    }

    public void setProValue(int val,int maxVal,string txt)
    {
        // This uses integer math. The width is clamped to the range 5 to 784, and the percentage
        // comes from the clamped width. Example: 30 of 100 gives 784*30/100 = 235, and then
        // 235*100/784 = 29.
        int curLen = maxLen * val / maxVal;
        curLen = Mathf.Min(maxLen, curLen);
        curLen = Mathf.Max(5, curLen);
        barSp.setSize(curLen,15);
        int i = curLen * 100 / maxLen;
        string str = LanUtilC.formateStr(txt, i.ToString());
        proTxt.text = str;
    }

    protected override void showData(object obj)
    {
        LoadingScreenDataC _lsdc = obj as LoadingScreenDataC;
        // obj must be a LoadingScreenDataC.
        setProValue(_lsdc.curValue,_lsdc.maxValue,_lsdc.str);
    }
}

public class LoadingScreenDataC
{
    private static LoadingScreenDataC _data;
    public int maxValue;
    public int curValue;
    public string str;
    public LoadingScreenDataC()
    {

    }

    public static LoadingScreenDataC getData(int maxValue,int curValue,string str = null)
    {
        if(_data == null)
        {
            _data = new LoadingScreenDataC();
        }
        _data.maxValue = maxValue;
        _data.curValue = curValue;
        _data.str = str;
        return _data;
    }
}
