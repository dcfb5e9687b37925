/*
 * On start, shows the imgName sprite on the MainImage-tagged object and writes the remaining plane
 * and round rune counts into two labels.
 */
using UnityEngine;

public class CaptureScreen : MonoBehaviour {

	UISprite img;
	public string imgName;

	UILabel plane;
	UILabel round;

	string planeRuneLabel;
	string roundRuneLabel;

	public int planeRunesLeft;
	public int roundRunesLeft;

	void Start () {

		img = GameObject.FindWithTag("MainImage").GetComponent<UISprite>();
		img.spriteName = imgName;

		plane = GameObject.Find("PlaneRune").GetComponentInChildren<UILabel>();
		round = GameObject.Find("RoundRune").GetComponentInChildren<UILabel>();

		// Example: 3 plane runes left gives the text 20% (3 Left).
		planeRuneLabel = "20% (" + planeRunesLeft.ToString() + " Left)";
		roundRuneLabel = "80% (" + roundRunesLeft.ToString() + " Left)";

		plane.text = planeRuneLabel;
		round.text = roundRuneLabel;
	}

	void Update () {

	}
}
