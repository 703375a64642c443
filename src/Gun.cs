/*
 * Fires one laser from each flash particle system's position and rotation, at most once per
 * cooldown. Each shot can get a random tilt and receives the ignore list and range. The shot sound
 * plays with a slightly random pitch.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gun : MonoBehaviour
{
    public Laser laserPrefab;
    public ParticleSystem[] flashes;
    public float cooldown = 0.2F;
    public float randomness = 0;

    public float maxRange = -1;

    public List<GameObject> ignoreCollisionsWith;
    public AudioClip shootClip;

    public float clipPitchOffset;

    private float lastShot = 0;

    void start()
    {

    }

    public void Fire()
    {
        // With cooldown 0.2, a call 0.15 s after the last shot does nothing.
        if(Time.time - lastShot > cooldown)
        {
            lastShot = Time.time;

            foreach (ParticleSystem part in flashes)
            {
                part.Play();
                GameObject g = Instantiate(laserPrefab.gameObject, part.transform.position, part.transform.rotation);
                if (randomness > 0)
                {
                    Quaternion r = Quaternion.Euler(
                        Random.Range(-randomness, randomness),
                        Random.Range(-randomness, randomness),
                        Random.Range(-randomness, randomness));

                    // Each axis is tilted by up to plus or minus randomness degrees, relative to
                    // the muzzle's rotation.
                    g.transform.rotation *= r;
                }
                Laser l = g.GetComponent<Laser>();
                l.ignoreCollisionsWith = ignoreCollisionsWith;
                l.maxDistance = GetLaserMaxDistance();
            }

            AudioSource source = GetComponent<AudioSource>();
            if (source)
            {
                source.clip = shootClip;
                source.pitch = Random.Range(0.9F, 1.1F) + clipPitchOffset;
                source.Play();
            }
        }
    }

    public float GetLaserMaxDistance()
    {
        // A non-positive maxRange, such as the default -1, falls back to the prefab's own
        // maxDistance.
        if(maxRange > 0)
        {
            return maxRange;
        }

        return laserPrefab.maxDistance;
    }
}
