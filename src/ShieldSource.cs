/*
 * Records each ShieldPowered that registered with it. When destroyed, it tells every one still
 * alive to drop this source.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldSource : MonoBehaviour
{
    private List<ShieldPowered> powered = new List<ShieldPowered>();
    public void Register(ShieldPowered poweredObject)
    {
        powered.Add(poweredObject);
    }

    private void OnDestroy()
    {
        foreach (ShieldPowered pow in powered)
        {
            if (pow)
            {
                pow.OnShieldSourceDestroyed(this);
            }
        }
    }

}
