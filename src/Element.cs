using UnityEngine;

public class Element : MonoBehaviour
{
    public Vector3 position;
    public GameObject prefab;

    void Start()
    {
        // Spawns at a fixed point; the public position field is not used here.
        Object.Instantiate(prefab, new Vector3(10, 10, -10), Quaternion.identity);
        prefab.transform.position = new Vector3(10, 10, -10);
    }
    void Update()
    {
    
    }
}
