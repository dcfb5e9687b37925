/*
 * On load, asks the resource manager to put the named image on the texture.
 */
using UnityEngine;

public class SetTexture : MonoBehaviour {

	public UITexture texture;
	public string textureName;

	private void Awake () {
		Singleton<ResourceManager>.Instance.setImage (texture, textureName);
	}
}
