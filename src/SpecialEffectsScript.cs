/*
 * Gives global access to one fire particle spawner: Awake registers the instance, logging an error
 * if one already exists, and draws the effect on the "Galaxy" layer behind others. Explosion
 * clones it at a position.
 */
using UnityEngine;

public class SpecialEffectsScript : MonoBehaviour
{

    // get instance
    public static SpecialEffectsScript Instance;
    public ParticleSystem fireEffect;

    void Awake()
    {
        if (Instance != null) { Debug.LogError("Multiple instances of SpecialEffectsHelper!"); }
        Instance = this;
        fireEffect.GetComponent<Renderer>().sortingLayerName = "Galaxy";
        fireEffect.GetComponent<Renderer>().sortingOrder = -50;
    }
   
    public void Explosion(Vector3 position)
    {

        instantiate(fireEffect, position);
    }

    private ParticleSystem instantiate(ParticleSystem prefab, Vector3 position)
    {
        ParticleSystem newParticleSystem = Instantiate(prefab, position, Quaternion.identity) as ParticleSystem;
        // Make sure it will be destroyed

        Destroy(newParticleSystem.gameObject, newParticleSystem.startLifetime);

        return newParticleSystem;
    }

}
