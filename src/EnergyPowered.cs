/*
 * Keeps the energy sources an object depends on and registers with each at start so their
 * destruction is reported back. When the last source is gone, it spawns a no-energy particle
 * effect parented to itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergyPowered : MonoBehaviour
{
    public List<EnergySource> energySources;
    public ParticleSystem noEnergyPrefab;

    public bool HasEnergy()
    {
        return energySources.Count > 0;
    }

    private void Start()
    {
        foreach (EnergySource source in energySources)
        {
            source.Register(this);
        }
    }

    public void OnEnergySourceDestroyed(EnergySource destroyedSource)
    {
        energySources.Remove(destroyedSource);

        if (gameObject != null && transform != null
            && energySources.Count == 0)
        {

            Instantiate<ParticleSystem>(noEnergyPrefab, transform.position, transform.rotation, transform);
        }
    }

}
