/*
 * Holds the shield sources protecting an object and registers with each at start. It destroys the
 * shield visual once no source remains. HasShield is what Destructible checks before taking
 * damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldPowered : MonoBehaviour
{
    public List<ShieldSource> shieldSources;

    public GameObject shield;

    public bool HasShield()
    {
        return shieldSources.Count > 0;
    }

    private void Start()
    {
        foreach (ShieldSource source in shieldSources)
        {
            source.Register(this);
        }

        if(shieldSources.Count == 0)
        {
            Destroy(shield);
        } else
        {
            shield.SetActive(true);
        }
    }

    public void OnShieldSourceDestroyed(ShieldSource shieldSource)
    {
        shieldSources.Remove(shieldSource);

        if (shieldSources.Count == 0)
        {
            Destroy(shield);
        }
    }

}
