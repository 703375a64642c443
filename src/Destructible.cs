/*
 * Tracks hit points for an object. Damage comes from direct calls or hard collisions and is
 * ignored while a ShieldPowered component reports a shield. Health regenerates each frame while
 * above zero. At zero the object is hidden and destroyed after its destruction sound, or with
 * disableAutoDestroy it only plays the sound. An optional player UI gets a hurt flash on each hit
 * and the health fraction as its shield level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destructible : MonoBehaviour
{

    public int maxHealth = 1;
    public float regenPerSecond;
    public float collisionDamagePerSpeedUnit;
    public UI uiForPlayerHealth;

    public bool disableAutoDestroy = false;
    public AudioClip destructionClip;
    private AudioSource audioSource;

    private float health;

    private ShieldPowered shield;

    private void Awake()
    {
        health = maxHealth;

        // Laser checks this tag before calling Damage, so objects that lack it are retagged here.
        if (gameObject.tag != "Destructible")
        {
            Debug.Log("WARNING: " + gameObject.name + " needs the destructible tag, activating it");
            gameObject.tag = "Destructible";
        }

        shield = GetComponent<ShieldPowered>();
        audioSource = GetComponent<AudioSource>();
    }

    public float GetHealth()
    {
        return health;
    }

    public void Reset()
    {
        health = maxHealth;
    }

    public void Damage()
    {
        Damage(1);
    }

    public void Damage(float amount)
    {
        // Damage is ignored once health is at or below zero, so death handling runs once. A
        // missing ShieldPowered counts as unshielded.
        if (health > 0 && (!shield || !shield.HasShield()))
        {
            if (uiForPlayerHealth)
            {
                uiForPlayerHealth.ShowHurtFlash();
            }

            health -= amount;
            if (health <= 0)
            {
                if (uiForPlayerHealth)
                {
                    uiForPlayerHealth.SetShieldLevel(0);
                }
                if(!disableAutoDestroy)
                {
                    StartCoroutine(DestroyWithSound());
                }
                else
                {
                    // With auto-destroy off the object stays at zero health until Reset restores
                    // it, and Update's regeneration skips it.
                    audioSource.clip = destructionClip;
                    audioSource.Play();
                }

            }
        }
    }

    IEnumerator DestroyWithSound()
    {
        if (GetComponent<MeshRenderer>())
        {
            GetComponent<MeshRenderer>().enabled = false;
        }

        if (GetComponent<Collider>())
        {
            GetComponent<Collider>().enabled = false;
        }

        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        if (audioSource)
        {
            audioSource.clip = destructionClip;
            audioSource.Play();
        }
        else
        {
            Debug.LogWarning(gameObject.name + " has no audio source, cannot make BOOM sound :(");
        }

        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // A dead object never heals. For example, regenPerSecond 0.5 at 60 fps adds about 0.0083
        // per frame, capped at maxHealth.
        if (health > 0)
        {
            health += Time.deltaTime * regenPerSecond;
            health = Mathf.Min(health, maxHealth);

            if (uiForPlayerHealth)
            {
                uiForPlayerHealth.SetShieldLevel(health / maxHealth);
            }
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // Impacts at up to 10 units of relative speed do nothing. At speed 20 with
        // collisionDamagePerSpeedUnit 0.1, the hit costs 2 health.
        if (other.relativeVelocity.magnitude > 10)
        {
            Damage(other.relativeVelocity.magnitude * collisionDamagePerSpeedUnit);
        }
    }
}
