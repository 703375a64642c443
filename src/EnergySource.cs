/*
 * Remembers each EnergyPowered that registered with it. When destroyed, it tells every one still
 * alive to drop this source.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergySource : MonoBehaviour
{
    private List<EnergyPowered> powered = new List<EnergyPowered>();
    public void Register(EnergyPowered poweredObject)
    {
        powered.Add(poweredObject);
    }

    private void OnDestroy()
    {
        foreach (EnergyPowered pow in powered)
        {
            if(pow)
            {
                pow.OnEnergySourceDestroyed(this);
            }
        }
    }

}
