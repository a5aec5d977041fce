/*
 * Destroys its particle effect one second after the system's duration plus start lifetime has
 * passed.
 */
using UnityEngine;

public class Particle : MonoBehaviour
{
    private ParticleSystem particle;
    private float destroyAfterTime;

    void Start()
    {

        // Example: a duration of 2 and a lifetime of 1.5 give 3.5 seconds.
        destroyAfterTime = gameObject.GetComponent<ParticleSystem>().duration + gameObject.GetComponent<ParticleSystem>().startLifetime;

        Invoke("DestroyParticleObject", destroyAfterTime);
    }

    void DestroyParticleObject()
    {
        Destroy(gameObject, 1f);
    }

    void DestroyImmmediate()
    {
        Destroy(gameObject);
    }
}
