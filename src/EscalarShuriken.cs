/*
 * On Start, divides startSize of every ParticleSystem on this object and its children once by
 * divisorEscala, for example 2 becomes 0.5 with a divisor of 4.
 */
using UnityEngine;

public class EscalarShuriken : MonoBehaviour 
{
    private ParticleSystem[] particles;
    [SerializeField]
    private float divisorEscala;

    // Use this for initialization
    void Start () 
    {
        particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].startSize /= divisorEscala;
        }
	}
}
