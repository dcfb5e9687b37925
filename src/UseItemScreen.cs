/*
 * Sets the sprites of a use-item screen when it starts. It finds the object tagged Screen, walks
 * every UISprite beneath it and sets a fixed sprite name chosen by each child object's name.
 * Sprites with other names are left unchanged, and Update does nothing.
 */
using UnityEngine;

public class UseItemScreen : MonoBehaviour {
	public GameObject screen;
	private UISprite[] runemals;
	private void Start() {
		// FindGameObjectWithTag returns null when nothing carries the tag, and the chained call
		// would then throw.
		UISprite[] sprites = GameObject.FindGameObjectWithTag("Screen").GetComponentsInChildren<UISprite>();
		
		for (int i = 0; i < sprites.Length; i++) {
			if (sprites[i].gameObject.name == "Potion") {
				sprites[i].spriteName = "natureRune";
			} else if (sprites[i].gameObject.name == "TopLeft") {
				sprites[i].spriteName = "Logo";
			} else if (sprites[i].gameObject.name == "TopCenter") {
				sprites[i].spriteName = "userInfoCristals";
			} else if (sprites[i].gameObject.name == "TopRight") {
				sprites[i].spriteName = "Logo";
			} else if (sprites[i].gameObject.name == "BottomLeft") {
				sprites[i].spriteName = "userInfoCristals";
			} else if (sprites[i].gameObject.name == "BottomCenter") {
				sprites[i].spriteName = "Logo";
			} else if (sprites[i].gameObject.name == "BottomRight") {
				sprites[i].spriteName = "userInfoCristals";
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
