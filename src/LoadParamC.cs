using UnityEngine;

public class LoadParamC
{
	public const int TEXTURE_TYPE = 1;
	public const int ATLAS_TYPE = 2;
	public const int FONT_TYPE = 3;
	public const int BYTE_TYPE = 4;
	public const int TEXT_TYPE = 5;//文本
	public const int DLL_TYPE = 6;
	
	public string url;
	public WWW www;
	
	public Texture2D texture;
	public UIAtlas uiatlas;
	public UIFont font;
	public byte[] bytes;
	public string text;
	public AssetBundle ab;
	
	public LoadParamC ()
	{
	}
	
	public void genFromWww(LoadStructC lsc)
	{
		this.www = lsc.www;
		// The assetBundle is read for every type. The atlas, font and DLL branches depend on it
		// being non-null.
		this.ab = lsc.www.assetBundle;
		if(lsc.type == TEXTURE_TYPE)
		{
			texture = www.texture;
			// Compress(false) compresses the texture in place at normal quality, which trades size
			// for fidelity.
			texture.Compress(false);
		}
		else if(lsc.type == ATLAS_TYPE)
		{
			// Only the first GameObject in the bundle is checked. If it has no UIAtlas, or the
			// bundle holds no GameObject, uiatlas stays null.
			Object[] os = ab.LoadAllAssets();
			for (int i = 0;i < os.Length;i++)
			{
				if(os[i] is GameObject)
				{
					uiatlas = (os[i] as GameObject).GetComponent<UIAtlas>();
					break;
				}
			}
		}
		else if(lsc.type == LoadParamC.BYTE_TYPE)
		{
			bytes = www.bytes;
		}
		else if(lsc.type == FONT_TYPE)
		{
			Object[] os = ab.LoadAllAssets();
			for (int i = 0;i < os.Length;i++)
			{
				if(os[i] is GameObject)
				{
					font = (os[i] as GameObject).GetComponent<UIFont>();
					break;
				}
			}
		}
		else if(lsc.type == TEXT_TYPE)
		{
			text = www.text;
		}else if(lsc.type == DLL_TYPE)
		{
			Object[] os = ab.LoadAllAssets();
			for (int i = 0;i < os.Length;i++)
			{
				if(os[i] is TextAsset)
				{
					bytes = (os[i] as TextAsset).bytes;
					break;
				}
			}
		}
	}
	
	public void dispose()
	{
		if(texture != null)
		{
			MonoBehaviour.Destroy(texture);
		}
		if(ab != null)
		{
			ab.Unload(true);
		}
		
		www.Dispose();
	}
}
