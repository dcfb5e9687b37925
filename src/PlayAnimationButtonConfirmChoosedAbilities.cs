/*
 * Restarts the alpha animation in ping-pong mode each time the object is enabled.
 */
using UnityEngine;

public class PlayAnimationButtonConfirmChoosedAbilities : MonoBehaviour 
{	
	void OnEnable() 
	{
		GetComponent<Animation>().Stop("increaseAndDecreaseAlpha");
		GetComponent<Animation>().wrapMode = WrapMode.PingPong;
		GetComponent<Animation>().Play("increaseAndDecreaseAlpha");
	}
}
