using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Respawn : MonoBehaviour
{

    public Destructible destructible;

    // Update is called once per frame
    void Update()
    {
        // Health at or below zero, where Destructible takes the object as dead, triggers respawn;
        // the object is inactive while it waits, so the coroutine starts only once.
        if(destructible.gameObject.activeSelf && destructible.GetHealth() <= 0)
        {
            StartCoroutine(DoRespawn());
        }
    }

    private IEnumerator DoRespawn()
    {
        // Deactivating hides the object until it respawns.
        destructible.gameObject.SetActive(false);

        yield return new WaitForSeconds(1);

        // The object respawns at this component's position and rotation, with motion cleared.
        destructible.transform.position = transform.position;
        destructible.transform.rotation = transform.rotation;

        destructible.GetComponent<Rigidbody>().velocity = Vector3.zero;
        destructible.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        destructible.Reset();

        destructible.gameObject.SetActive(true);
    }
}
