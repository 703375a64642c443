/*
 * Moves a shot forward at constant velocity from its spawn point. It damages Destructible-tagged
 * objects that are not in its ignore list and bursts on layer-0 scenery. Each hit hides the shot,
 * plays an impact sound and destroys it a second later. A coroutine also shrinks and removes the
 * shot once it has travelled its maximum distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Laser : MonoBehaviour
{
    public float speed;
    public float maxDistance;
    [HideInInspector]
    public Vector3 initialPosition;
    private Rigidbody r;

    internal List<GameObject> ignoreCollisionsWith;

    public GameObject explosionDestructibleVFX;
    public GameObject explosionVFX;
    public AudioClip impactSuccessClip;
    public AudioClip impactFailureClip;
    public AudioClip impactShieldClip;
    private AudioSource audioSource;

    void Start()
    {
        initialPosition = transform.position;
        audioSource = GetComponent<AudioSource>();
        r = GetComponent<Rigidbody>();
        r.velocity = transform.forward * speed;

        StartCoroutine(DestroyOnMaxDistance());
    }

    private void OnTriggerEnter(Collider other)
    {
        // initialPosition stays zero until Start runs, so triggers before that are ignored.
        if(initialPosition == Vector3.zero)
        {
            return;
        }

        bool shield = other.gameObject.layer == 8;

        if (other.CompareTag("Destructible"))
        {
            if (!ignoreCollisionsWith.Contains(other.gameObject))
            {
                other.GetComponent<Destructible>().Damage();
                AddExplosion(other, explosionDestructibleVFX);
                StartCoroutine(DestroyWithSound(impactSuccessClip));
            }
        } else if(other.gameObject.layer == 0)
        {
            if(other.GetComponent<ForceField>() == null)
            {
                AddExplosion(other, explosionVFX);
            }
            
            StartCoroutine(DestroyWithSound(impactFailureClip));
        }
    }

    private void AddExplosion(Collider other, GameObject explosionVFX)
    {
        Vector3 closestPoint = other.gameObject.GetComponent<Collider>().ClosestPointOnBounds(transform.position);
        Destroy(Instantiate(explosionVFX, closestPoint, Quaternion.identity), 1.5F);
    }

    IEnumerator DestroyWithSound(AudioClip clip)
    {   
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<BoxCollider>().enabled = false;

        audioSource.clip = clip;
        audioSource.Play();

        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    IEnumerator DestroyOnMaxDistance()
    {
        float distance = 0;

        // Small shots fly past maxDistance: with a lossyScale magnitude of 2, the margin is 8, so
        // the shot goes 8 units beyond the range.
        float margin = 10 - gameObject.transform.lossyScale.magnitude;

        while(distance-margin < maxDistance && gameObject)
        {
            yield return new WaitForFixedUpdate();
            distance = Vector3.Distance(transform.position, initialPosition);
        }

        // If a hit already destroyed the shot, nothing more happens here. Otherwise the shot stops
        // and shrinks to about a third of its size over five frames (0.8^5 ≈ 0.33) before removal.
        if(gameObject)
        {
            r.velocity = Vector3.zero;
            for (int i = 0; i < 5; i++)
            {
                transform.localScale *= 0.8F;
                yield return new WaitForEndOfFrame();
            }
            Destroy(gameObject);
        }
    }
}
