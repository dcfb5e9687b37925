/*
 * Exposes a public numEnemies count that Update switches on every frame; each case from 0 to 5
 * only breaks, so no state changes.
 */
using UnityEngine;

public class EnemiesScript : MonoBehaviour {

    public int numEnemies;

	void Start () {
	}
	
	
	void Update () 
    {
        switch(numEnemies)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
        }
	}
}
