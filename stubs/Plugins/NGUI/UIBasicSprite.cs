// Stands in for NGUI's UIBasicSprite, UISprite and UITexture: fill, sprite name, atlas, texture and shader as plain state.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Shader shader;
}
