using UnityEngine;

// Automáticamente destruye los Sonidos que se reproducen
public class AutomaticSFXDestruction : MonoBehaviour {
    void OnEnable(){
        // Lifetime equals the clip length; a source without a clip throws here.
        Destroy(this.gameObject, audio.clip.length);
    }
}
