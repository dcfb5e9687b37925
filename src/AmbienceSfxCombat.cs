/*
 * Repeatedly plays an ambience effect chosen by the current quest's background. Awake fills two
 * parallel tables indexed by background value, and Start launches a coroutine that reads the
 * background once. The coroutine then loops for as long as the object lives, waiting the table's
 * interval plus a small random delay before asking AudioManager to play the matching clip with
 * fades.
 */
using UnityEngine;
using System.Collections;

public class AmbienceSfxCombat : MonoBehaviour {
    
    /// <summary>
    /// Indexed by background value; entry 0 keeps interval 0 and a null clip list, which stops the
    /// loop at once.
    /// </summary>
    private int[] secondsBetweenAmbienceSfx;
    private string[][] nameSfx;

    void Awake () {
         // 0 BackG -> GENERICO    // 1 BackG -> AGUA      // 2 BackG -> BOSQUE    // 3 BackG -> VOLCAN    // 4 BackG -> LLANURA       // 5 BackG -> PANTANO      // 6 BackG -> MONTAÑA
         secondsBetweenAmbienceSfx = new int[7];
         nameSfx = new string[7][];
 
         secondsBetweenAmbienceSfx[1] = 20;
         nameSfx[1] = new string[]{"amb_agua"};

         secondsBetweenAmbienceSfx[2] = 30;
         nameSfx[2] = new string[]{"amb_forest"};

         secondsBetweenAmbienceSfx[3] = 20;
         nameSfx[3] = new string[]{"amb_volcan"};

         secondsBetweenAmbienceSfx[4] = 35;
         nameSfx[4] = new string[]{"amb_llanura"};

         secondsBetweenAmbienceSfx[5] = 20;
         nameSfx[5] = new string[]{"amb_pantano"};

         secondsBetweenAmbienceSfx[6] = 20;
         nameSfx[6] = new string[]{"amb_agua"};
    }

	void Start () {
        StartCoroutine(instantiateAmbienceSfx());
	}

    private IEnumerator instantiateAmbienceSfx()
    {

        
        int indexBackgroundQuest = (int)Singleton<Current_quest>.Instance.Quest.Background_quest;
        // The generic background (0) has no ambience sound.
        while (nameSfx[indexBackgroundQuest] != null)
        {
            // Example: background 2 waits 30 s plus 0 to 2.5 s, so each play comes 30 to 32.5 s
            // after the last.
            yield return new WaitForSeconds(secondsBetweenAmbienceSfx[indexBackgroundQuest] + Random.Range(0.0f, 2.5f));
            Singleton<AudioManager>.Instance.playSFXAmbience(nameSfx[indexBackgroundQuest][0]);
        }
    }
}
