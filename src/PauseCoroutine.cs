/*
 * Yields until the time scale is nonzero, then always waits one more frame.
 */
using UnityEngine;
using System.Collections;

public class PauseCoroutine : Singleton<PauseCoroutine> {
	public IEnumerator yieldForPause(){
		while(Time.timeScale == 0.0f)
			yield return null;
		
		yield return null;
	}
}
