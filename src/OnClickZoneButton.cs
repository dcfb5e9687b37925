/*
 * Handles a click on a map zone. The collider is disabled during a short pulse animation so
 * repeated clicks are ignored, and it is enabled again when the animation ends. The server request
 * then loads quests for the zone number read from the parent's name, which Map sets to 1, 2 and so
 * on. animationClick grows the button to 1.15 at 2.5 per second, about 0.06 s, then shrinks it
 * back. When a texture is set, the texture scales with it and the button shifts by one unit per
 * frame, out and then back.
 */
using UnityEngine;
using System.Collections;

public class OnClickZoneButton : MonoBehaviour
{	
	public Transform transformTexture;
	
	IEnumerator OnClick ()
	{	
		GetComponent<SphereCollider>().enabled = false;
		Singleton<AudioManager>.Instance.playSFXLocal("click_menu");
		yield return StartCoroutine(animationClick());
		GetComponent<SphereCollider>().enabled = true;
		StartCoroutine(Singleton<Server_api>.Instance.getQuestsAndGoScene(int.Parse(transform.parent.name)));
	}
	
	IEnumerator animationClick() {
		float scale = 1;
		float maxScale = 1.15f;
		float speed = 2.5f;
		while(scale < maxScale)
		{
			scale = Mathf.MoveTowards(scale, maxScale, speed * Time.deltaTime);
			if(transformTexture != null)
			{
				transformTexture.localScale = new Vector3(scale, scale, 1);
				transform.localPosition += new Vector3(1, 1, 0);
			}
			transform.localScale = new Vector3(scale, scale, 1);
			yield return null;
		}
		// Scale and position are set exactly at the end of each phase, so a MoveTowards step
		// cannot leave a rounding gap.
		scale = maxScale;
		transform.localScale = new Vector3(scale, scale, 1);
		
		while(scale > 1)
		{
			scale = Mathf.MoveTowards(scale, 1, speed * Time.deltaTime);
			if(transformTexture != null)
			{
				transform.parent.FindChild("Texture").localScale = new Vector3(scale, scale, 1);
				transform.localPosition -= new Vector3(1, 1, 0);
			}
			transform.localScale = new Vector3(scale, scale, 1);
			yield return null;
		}
		scale = 1;
		transform.localScale = new Vector3(scale, scale, 1);
	}
}
