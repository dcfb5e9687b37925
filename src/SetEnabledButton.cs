/*
 * Shows a button as disabled at half sprite alpha and sets the flag that click handlers read.
 * boxCollider is not changed here.
 */
using UnityEngine;

public class SetEnabledButton : MonoBehaviour
{
	public UISprite sprite;
	public BoxCollider boxCollider;

	public bool disabled;

	public void enable ()
	{
		sprite.alpha = 1;
		disabled = false;
	}

	public void disable ()
	{
		sprite.alpha = 0.5f;
		disabled = true;
	}
}
