/*
 * Sets the start speed of every exhaust particle system to a power ratio times the first system's
 * constant start speed, read at Awake, and remembers the last ratio.
 */
using UnityEngine;

public class PlayerShipExhaust : MonoBehaviour
{
    public ParticleSystem[] particleSystems;

    private float maxSpeed;
    private float ratio;

    private void Awake()
    {
        if(particleSystems.Length != 0)
        {
            maxSpeed = particleSystems[0].main.startSpeed.constant;
        }
    }

    public void SetPowerRatio(float ratio)
    {
        this.ratio = ratio;

        foreach (ParticleSystem system in particleSystems)
        {
            ParticleSystem.MainModule main = system.main;
            main.startSpeed = new ParticleSystem.MinMaxCurve(ratio * maxSpeed);
        }
    }

    public float GetPowerRatio()
    {
        return ratio;
    }
}
