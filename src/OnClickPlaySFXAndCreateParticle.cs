/*
 * On each click, plays the configured sound and adds a particle as a child of the given parent,
 * placed at the last world point that NGUI's UICamera hit.
 */
using UnityEngine;

public class OnClickPlaySFXAndCreateParticle : MonoBehaviour {
	public string nameSFX;
	public GameObject gameObjectParentParticles;
	public GameObject gameObjectParticleToCreate;
	
	void OnClick(){
		Singleton<AudioManager>.Instance.playSFX(nameSFX);
		
		Transform transformGameObjectParticle = NGUITools.AddChild(gameObjectParentParticles,gameObjectParticleToCreate).transform;
		transformGameObjectParticle.position = UICamera.lastWorldPosition;
	}
}
