/*
 * Spawns decorative particle prefabs at random points, without end, at random intervals. Awake
 * builds a table of spawn choices keyed by the quest's background number, and each choice pairs a
 * prefab with x and y limits. Start launches one coroutine. It reads the current quest's
 * background once, then after every wait picks one entry of that row and instantiates its prefab
 * inside the entry's limits.
 */
using UnityEngine;
using System.Collections;

public class BackgroundParticles : MonoBehaviour {
	public float secondsBetweenBackgroundParticles;
	public GameObject[] prefabs;
	private BackgroundParticle[][] prefabParticles;
	
	void Awake(){
		// Rows 1 to 6 are filled, and each row lists the prefabs that may appear for that
		// background.
		prefabParticles = new BackgroundParticle[7][];
		prefabParticles[1] = new BackgroundParticle[1]{new BackgroundParticle(prefabs[0],new float[2, 2]{{-1.2f,1.2f},{0,0}})}; 
		prefabParticles[2] = new BackgroundParticle[2]{new BackgroundParticle(prefabs[0],new float[2, 2]{{-0.2f,-0.2f},{-0.5f,0.5f}}),new BackgroundParticle(prefabs[1],new float[2, 2]{{-0.2f,-0.2f},{-0.5f,0.5f}})}; 
		prefabParticles[3] = new BackgroundParticle[1]{new BackgroundParticle(prefabs[4],new float[2, 2]{{-0.2f,-0.2f},{-0.5f,0.5f}})}; 
		prefabParticles[4] = new BackgroundParticle[2]{new BackgroundParticle(prefabs[0],new float[2, 2]{{-0.2f,-0.2f},{-0.5f,0.5f}}),new BackgroundParticle(prefabs[2],new float[2, 2]{{-0.2f,-0.2f},{-0.5f,0.5f}})}; 
		prefabParticles[5] = new BackgroundParticle[1]{new BackgroundParticle(prefabs[3],new float[2, 2]{{-0.2f,-0.2f},{-0.5f,0.5f}})}; 
		prefabParticles[6] = new BackgroundParticle[1]{new BackgroundParticle(prefabs[2],new float[2, 2]{{-0.2f,-0.2f},{-0.5f,0.5f}})}; 
	}
	
	void Start () {
		StartCoroutine(instantiateBackgroundParticles());
	}
	
	IEnumerator instantiateBackgroundParticles(){
		int indexBackgroundQuest = (int) Singleton<Current_quest>.Instance.Quest.Background_quest;
		
		while(true){
			// The wait is the set interval plus 0 to 2.5 seconds, so an interval of 3 gives one
			// spawn every 3 to 5.5 seconds. WaitForSeconds uses scaled time, so a time scale of
			// zero holds spawning.
			yield return new WaitForSeconds(secondsBetweenBackgroundParticles + Random.Range(0.0f,2.5f));
			
			// Integer Random.Range excludes the maximum, so a row of 2 entries yields 0 or 1.
			int random = Random.Range(0,prefabParticles[indexBackgroundQuest].Length);
			
			// Row 0 of the limits is the x range and row 1 is the y range; for the background 1
			// entry, x falls in -1.2..1.2 and y stays at 0.
			float x = Random.Range(prefabParticles[indexBackgroundQuest][random].positionLimits[0,0],prefabParticles[indexBackgroundQuest][random].positionLimits[0,1]);
			float y = Random.Range(prefabParticles[indexBackgroundQuest][random].positionLimits[1,0],prefabParticles[indexBackgroundQuest][random].positionLimits[1,1]);
			
			Vector3 position = new Vector3(x,y,0);
			
			Instantiate(prefabParticles[indexBackgroundQuest][random].prefabParticle, position, Quaternion.identity);
		}
	}
}
