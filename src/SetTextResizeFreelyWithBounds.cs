/*
 * Sets a label's text and, if the label has grown wider than 156, fixes its size to 156 by 36 and
 * makes the text shrink to fit.
 */
using UnityEngine;

public class SetTextResizeFreelyWithBounds : MonoBehaviour {

	public void setTextExperienceLabel (string value) {
		UILabel label = gameObject.GetComponent <UILabel> ();
		UIWidget widget = gameObject.GetComponent <UIWidget> ();

		label.text = value;

		if (widget.localSize.x > 156) {
			widget.SetDimensions (156, 36);
			label.overflowMethod = UILabel.Overflow.ShrinkContent;
		}
	}
} 
