/*
 * On wake, loads the fountain image, sets the localized offer text and writes the user's fountain
 * offer cost into every cost label.
 */
using UnityEngine;

public class FountainScreenManager : MonoBehaviour {

	public	UITexture	textureFountain;
	public	UILabel		labelOffer;
	public	UILabel[]	labelsCost;
	
	void Awake () {
		Singleton<ResourceManager>.Instance.setImage(textureFountain, "other/fountain.bytes");
		labelOffer.text = Singleton<LocaleManager>.Instance.getString("fountain");
		foreach (UILabel labelCost in labelsCost) {
			labelCost.text = Singleton<User>.Instance.Cost_offer_fountain.ToString();
		}
	}
}
