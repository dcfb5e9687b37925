using UnityEngine;

public class SetLabel : MonoBehaviour {
	public string key; //Key para pegar a string da tradução

	void Awake(){
		// An empty key leaves the labels as they were; only active child labels are changed.
		if (key.Length > 0) {
			UILabel[] labels = this.GetComponentsInChildren<UILabel>(false);
			string localeString = Singleton<LocaleManager>.Instance.getString (key);

			foreach (UILabel label in labels) {
				label.text = localeString;
			}
		}
	}
}
