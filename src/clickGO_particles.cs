using UnityEngine;

/// <summary>
/// After a click, pulls the particle toward this object each frame.
/// </summary>
public class clickGO_particles : MonoBehaviour {
	public GameObject particula;
	private bool clicked = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(clicked){
		// Moves 30% of the remaining distance per frame, so speed depends on frame rate; clicked
		// is never reset.
		particula.transform.position = Vector3.Slerp(particula.transform.position,gameObject.transform.position,0.3f);
		}
	}
	void OnClick(){
		clicked=true;
	}
}
