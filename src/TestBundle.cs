/*
 * Logs Mono heap use around loading an asset bundle. It reads the bytes of text resource "s",
 * builds a bundle from a copy, then drops the copy and collects. It then loads the audio clip
 * "amb_agua" and logs whether it was found.
 */
using UnityEngine;

public class TestBundle : MonoBehaviour
{

    void Awake()
    {
        System.GC.Collect();

        Debug.Log("Memory usage: " + Profiler.GetMonoUsedSize());

        TextAsset asset = Resources.Load("s") as TextAsset;
        if (asset != null)
        {
            byte[] bytes = asset.bytes.Clone() as byte[];
            // Awake cannot wait for an asynchronous request, so the bundle is made at once.
            AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(bytes );
            // Dropping the only reference before collecting lets the copy be reclaimed, so the
            // next reading leaves it out.
            bytes = null;
            System.GC.Collect();

            Debug.Log("Memory usage: " + Profiler.GetMonoUsedSize());

            AudioClip o = bundle.Load("amb_agua", typeof(AudioClip)) as AudioClip;

            if (o == null)
            {
                Debug.Log("Nope, this isn't working");
                
            }
            else
            {
                Debug.Log("YAY! Found the gameobject \"" + o.name + "\"");
                System.GC.Collect();
                Debug.Log("Memory usage: " + Profiler.GetMonoUsedSize());
    
            }
        }
        else
            Debug.Log("File not found");


    }



    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


}
