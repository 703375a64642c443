using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;

public class Ending : MonoBehaviour
{
    public List<GameObject> spawnPoints;
    public GameObject spaceShip;
    public VisualEffect explosion;
  
    void Start()
    {
        StartCoroutine(DoAnimate());
    }

    public IEnumerator DoAnimate()
    {
        // Fires ten explosions half a second apart, each at a random spawn point, so the sequence
        // lasts about five seconds before the ship is removed.
        for(int i = 0; i < 10; i++)
        {
            Transform pos = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Count)].transform;
            // Placed at the spawn point and parented to it, so the explosion follows it.
            VisualEffect c = Instantiate(explosion.gameObject, pos.position, Quaternion.identity, pos)
                .GetComponent<VisualEffect>();
            c.Play();

            yield return new WaitForSeconds(0.5f);
        }

        // The ship is destroyed only after all ten explosions have started.
        Destroy(spaceShip);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
