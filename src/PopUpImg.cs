/*
 * Slides this sprite between a lower hidden position and an upper shown position, depending on
 * activated, which other code sets. Each frame it covers 20% of the remaining distance, so the
 * speed depends on the frame rate and the sprite eases into place.
 */
using UnityEngine;

public class PopUpImg : MonoBehaviour {

	public bool activated;
	Vector3 finalPos;
	Vector3 startPos;

	// Use this for initialization
	void Start () {
		activated = false;
		finalPos = new Vector3(10.8f, -174.75f, 0);
		startPos = new Vector3(10.8f, -307.24f, 0);
		gameObject.GetComponent<UISprite> ().alpha = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if(activated){
			gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, finalPos, 0.2f);
		} else if (!activated && gameObject.transform.localPosition != startPos) {
			gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, startPos, 0.2f);
		}
	}
}
