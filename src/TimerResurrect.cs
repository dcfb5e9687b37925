/*
 * Counts down each frame from 5400 seconds. Above 60 seconds it shows hours:minutes, so 5400 gives
 * 1:30; after that it shows whole seconds, rounded up, until it reaches zero.
 */
using UnityEngine;

public class TimerResurrect : MonoBehaviour {
	
	public float timer;
	private UILabel[] labels;

	private void Awake () {
		timer = 5400f;
		labels = GetComponentsInChildren<UILabel> ();
	}

	private void Update () {
		if (timer > 60f) {
			timer -= Time.deltaTime;
			int hours = Mathf.FloorToInt(timer / 3600f);
			float residuo = timer - (hours * 3600);
			int minutes = Mathf.FloorToInt (residuo / 60f);
			
			string strHoursMinutesClock = string.Format ("{0:0}:{1:00}", hours, minutes);

			foreach (UILabel label in labels) {
				label.text = strHoursMinutesClock;
			}
		} else if (timer > 0f){
			timer -= Time.deltaTime;

			foreach (UILabel label in labels) {
				// Rounding up keeps 0.4 s left showing as 1, so 0 appears only once the timer has
				// run out.
				label.text = Mathf.CeilToInt (timer).ToString ();
			}
		}
	}
}
