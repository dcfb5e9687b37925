/*
 * Every frame, finds the Username-tagged label and sets its text to DemoUser.
 */
using UnityEngine;

public class ChangeUsername : MonoBehaviour {

		void Start () {
		
		}
	
		void Update () {
		
		UILabel lbl = GameObject.FindWithTag("Username").GetComponent<UILabel>();
		lbl.text = "DemoUser";
		}
}
