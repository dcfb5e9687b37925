using UnityEngine;

/// <summary>
/// Test script that requests one large runemal image into the attached texture when it wakes.
/// </summary>
public class TestResourceManager : MonoBehaviour
{
    public GameObject testImagen;
    public int testRunemal;

	// Use this for initialization
	void Awake () {
	
        // testImagen must carry a UITexture component, or a null texture is passed in.
        Singleton<ResourceManager>.Instance.setRunemalImage(testImagen.GetComponent<UITexture>(), testRunemal, ResourceManager.RunemalImageType.LARGE);
	}
	
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
