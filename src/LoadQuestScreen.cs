/*
 * A click switches which child of the "ScreensManager" object is shown: every active child not
 * named stageName is deactivated, and the child named stageName is activated. Start caches the
 * children.
 */
using UnityEngine;

public class LoadQuestScreen : MonoBehaviour {

	private GameObject padre;
	private	GameObject[] stages;

	public string stageName;

	void Start () {
		padre = GameObject.Find ("ScreensManager");
		// OnClick indexes this cache with the live child count, so no children may be added after
		// Start.
		stages = new GameObject[padre.transform.childCount];
			
		for (int i = 0; i < padre.transform.childCount; i++) {
			stages[i]=padre.transform.GetChild(i).gameObject;
		}   
	}
	
	void Update () {
	}

	void OnClick () {
		for (int i = 0; i < padre.transform.childCount; i++) {
			if (stages[i].gameObject.activeSelf && stages[i].gameObject.name != stageName) {
				stages[i].gameObject.SetActive(false);
			} else if (stages[i].gameObject.name == stageName) {
				stages[i].gameObject.SetActive(true);
			 }   
		}
	}
}
