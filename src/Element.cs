using UnityEngine;

public class Element : MonoBehaviour
{
    public Vector3 position;
    public GameObject prefab;

    void Start()
    {
        // Spawns at a fixed point; the public position field is not used here. The copy is placed,
        // not the prefab.
        GameObject spawned = Object.Instantiate(prefab, new Vector3(10, 10, -10), Quaternion.identity) as GameObject;
        spawned.transform.position = new Vector3(10, 10, -10);
    }
    void Update()
    {
    
    }
}
