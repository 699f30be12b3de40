/*
 * Shows a full-image background as a centred UITexture. setUrl resolves the image path, and
 * LoadManagerC later calls onImgLoaded once check sees the download finish. That method sizes the
 * texture from the image, from setSize or from the screen-fitted background height.
 */
using UnityEngine;

public class SimpleBgC : DisplayObjectC
{
	private UITexture texture;
	
	private string _url;
	
	public bool resetBgSize = false;
	/// <summary>
	/// A value of 1 in w or h acts as a marker meaning "use the image's own size".
	/// </summary>
	public int w=1;
	public int h=1;
	
	public SimpleBgC (GameObject go) : base(go)
	{
		buildShowItem();
	}
	
	protected override void buildShowItem()
	{
		base.buildShowItem();
		mainContent.name = "Image";
		
		if(texture == null)
		{
			texture = mainContent.AddComponent<UITexture>();
			texture.shader = Shader.Find("Unlit/Transparent Colored");
		
			texture.pivot = UIWidget.Pivot.Center;
		}
	}
	
	public override void setDepth(int d)
	{
		base.setDepth(d);
		texture.depth = d;
	}
	
	public void setSize(int w,int h)
	{
		this.w = w;
		this.h = h;
	}
	
	public void setUrl(string name)
	{
		// The name is placed under resName/images and turned into a packaged-file URL for the
		// current platform.
		_url = UrlManagerC.resName+"/images/"+name;
		_url = UrlManagerC.GetInlayFilePath(_url);
		LoadManagerC.getInstance().load(_url,LoadParamC.TEXTURE_TYPE,onImgLoaded,null);
	}
	
	private void onImgLoaded(LoadParamC lpc)
	{
		texture.mainTexture = lpc.texture;
		texture.transform.localScale = Vector3.one;
		
		// Example with resetBgSize on, bgHeight 720 and a 1024x512 texture: h becomes 720 and w
		// becomes (int)(720 * 2.0), which is 1440, so the aspect ratio is kept.
		if(w == 1 || h == 1)
		{
			texture.SetDimensions(lpc.texture.width,lpc.texture.height);
		}
		else
		{
			if(resetBgSize)
			{
				this.h = WindowManangerC.bgHeight;
				this.w = (int)(this.h*(lpc.texture.width*1.0f/lpc.texture.height));
				texture.SetDimensions(w,h);
			}
			else
			{
				texture.SetDimensions(w,h);	
			}
			
		}
		
		// The depth is applied again because the texture may arrive after setDepth was called.
		texture.depth = depth;
	}

}
