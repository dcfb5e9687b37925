/*
 * At start-up, spawns 36 copies of the prefab in a 6×6 grid with 51.64-unit spacing and z = -50,
 * logging each position.
 */
using UnityEngine;

public class CreateElements : MonoBehaviour {
	[SerializeField]
	Object prefab;

	private Vector3[] positions;
	private Vector3 firstPos;
	private float increment;
	private int numElement;

	// Use this for initialization
	void Start () {		
		numElement = 0;

		Vector3[] positions = new Vector3[6*6];
		
		firstPos = new Vector3 (-126.34f, 144.0f);
		increment = 51.64f;
		
		for (int i = 0; i < 6; i ++) {
			// Rows climb upward, so the last row (i = 5) sits at y = 144 + 5 × 51.64 = 402.2.
			float rowY = firstPos.y + (increment * i);
			
			for (int j = 0; j< 6; j ++) {
				positions[numElement].y = rowY;
				positions[numElement].x = firstPos.x + (increment * j);
				positions[numElement].z = -50;
				
				Instantiate (prefab, positions[numElement], Quaternion.identity);
				
				Debug.Log("positionsX: " + positions[numElement].x);
				Debug.Log("positionsY: " + positions[numElement].y);
				Debug.Log("positionsZ: " + positions[numElement].z);
				
				// The counter gives a running index of i × 6 + j, covering 0 to 35.
				numElement ++;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {	
	
	}
}
