/*
 * Message dialog with a background, a label filled from TipsDataC and an OK button that exits the
 * application. WindowC calls buildShowItem and then showData from Start.
 */
using UnityEngine;

public class TipsWindowC:WindowC
{
	private AtlasImageC winBg;
	private ButtonC btn;
	private UILabel txt;
	public TipsWindowC()
	{
	}
	
	protected override void buildShowItem ()
	{
		base.buildShowItem ();
		winBg = UICreateC.createAtlasImage(content,"autoUpdate","cellbg1",0,0,1,1,0);
		winBg.setDepth(1);
		winBg.setSize(450,300);
				
		btn = new ButtonC(content);
		btn.setDepth(3);
		btn.setTxt("OK");
		Color c = new Color(116/255.0f,44/255.0f,0);
		btn.setColor(c);
		btn.setLocation(0,-100);
		btn.addClickFuntion(onOkClick);
		
		txt = UICreateC.createLabel(content,"WindowC",-196,75,393,200,20);
		txt.depth = 3;
		txt.overflowMethod = UILabel.Overflow.ResizeHeight;
	}
	
	private void onOkClick(GameObject o)
	{
		// OK does not just close the dialog: it ends the application.
		Application.Quit();
	}
	
	protected override void showData (object obj)
	{
		base.showData (obj);
		// The data must be a non-null TipsDataC. Anything else makes the "as" cast yield null and
		// throws here.
		txt.text = (obj as TipsDataC).des;
	}
}
