/*
 * Creates UI objects under a parent at a local position. createGameObject is the common step,
 * which the label helper builds on; the atlas image and background wrappers take the parent in
 * their constructors and are then sized, placed and given their image.
 */
using UnityEngine;

public class UICreateC
{
	public static GameObject createGameObject(GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject();
		// Unity keeps the world transform when parent is set, so the local position and scale are
		// written only after reparenting.
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static AtlasImageC createAtlasImage(GameObject parent, string atlas, string spriteName, float x, float y, int w, int h, float z)
	{
		AtlasImageC img = new AtlasImageC(parent);
		img.setSize(w, h);
		img.setLocation(x, y, z);
		img.setAltas(atlas, spriteName);
		return img;
	}

	public static UILabel createLabel(GameObject parent, string name, float x, float y, int w, int h, int fontSize)
	{
		GameObject go = createGameObject(parent, x, y, 0);
		go.name = name;
		UILabel label = go.AddComponent<UILabel>();
		label.bitmapFont = MyUISettingC.font;
		label.fontSize = fontSize;
		label.SetDimensions(w, h);
		return label;
	}

	public static SimpleBgC createSimpleBgC(GameObject parent, string url, float x, float y, int w, int h, float z)
	{
		SimpleBgC bg = new SimpleBgC(parent);
		bg.setSize(w, h);
		bg.setLocation(x, y, z);
		// A null url leaves the background without an image source.
		if (url != null)
		{
			bg.setUrl(url);
		}
		return bg;
	}
}
