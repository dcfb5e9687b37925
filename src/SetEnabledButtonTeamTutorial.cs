/*
 * Keeps the same disabled flag as SetEnabledButton but dims a UITexture instead of a sprite.
 * texture may be null, in which case only the flag changes.
 */
using UnityEngine;

public class SetEnabledButtonTeamTutorial : MonoBehaviour
{
	public UITexture texture;

	public bool disabled;

	public void enable ()
	{
		if(texture != null)
			texture.alpha = 1;
		disabled = false;
	}
	
	public void disable ()
	{
		if(texture != null)
			texture.alpha = 0.5f;
		disabled = true;
	}
}
