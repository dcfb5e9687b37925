/*
 * Holds a particle prefab together with a two-dimensional array of position limits, both settable.
 */
using UnityEngine;

public class BackgroundParticle {

    public GameObject prefabParticle { get; set; }
    public float[,] positionLimits { get; set; }

    public BackgroundParticle(GameObject prefabParticle, float[,] positionLimits) {
        this.prefabParticle = prefabParticle;
        this.positionLimits = positionLimits;
               
    }
}
