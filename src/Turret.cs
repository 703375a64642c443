/*
 * Aims and fires a gun at the player ship while the turret has energy or has no EnergyPowered.
 * Every AI_PERFORMANCE_OPTIMIZATION physics steps, on a random frame offset, it checks visibility.
 * A visible player gets the gun aimed ahead of them and fired at; otherwise the gun returns to its
 * idle rotation. Each frame the gun turns toward the target at rotationSpeed degrees per second.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{

    static int AI_PERFORMANCE_OPTIMIZATION = 2;

    public Gun gun;
    public float rotationFreedom = 45F;
    public float rotationSpeed = 20F;

    private int myFrame;

    private Quaternion targetRotation;
    private Quaternion idleRotation;

    private EnergyPowered energy;

    private void Awake()
    {
        // With the value 2, about half the turrets check on even frames and half on odd ones.
        myFrame = Random.Range(0, AI_PERFORMANCE_OPTIMIZATION);
        targetRotation = idleRotation = transform.rotation;
        energy = GetComponent<EnergyPowered>();
    }

    private void FixedUpdate()
    {
        if(gun && (!energy || energy.HasEnergy()))
        {
            if (Time.frameCount % AI_PERFORMANCE_OPTIMIZATION == myFrame)
            {
                PlayerShip p = FindObjectOfType<PlayerShip>();
                if (p && IsVisible(p))
                {
                    PlayerDirection(p);// for debug
                    targetRotation = Quaternion.LookRotation(PlayerDirection(p), gun.transform.up) * Quaternion.Euler(-90, 0, 0);

                    gun.Fire();
                }
                else
                {
                    targetRotation = idleRotation;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(gun)
        {
            gun.transform.rotation = Quaternion.RotateTowards(gun.transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
        }
    }

    private bool IsVisible(PlayerShip player)
    {
        Vector3 direction = PlayerDirection(player);

        RaycastHit[] all = Physics.RaycastAll(gun.transform.position, direction, gun.GetLaserMaxDistance());

        RaycastHit? closest = null;
        foreach (RaycastHit h in all)
        {
            Debug.DrawRay(transform.position, h.point, Color.green, 1);
            if (closest != null && h.distance >= closest.Value.distance)
            {
                continue;
            }

            if (h.collider.gameObject.layer == 0 || 
                h.collider.gameObject.layer == 8)
            {
                closest = h;
            }
        }

        // The player counts as visible when the nearest layer 0 or 8 hit is on layer 8 and lies
        // within rotationFreedom degrees of the turret's downward axis. For example, 30° passes
        // with the default 45.
        if (closest != null && closest.Value.collider.gameObject.layer == 8 && Vector3.Angle(trueForward(), direction) < rotationFreedom)
        {
            return true;
        }

        return false;
    }

    private Vector3 trueForward()
    {
        return -transform.up;
    }

    private Vector3 trueUp()
    {
        return -transform.right;
    }

    private Vector3 PlayerDirection(PlayerShip player)
    {
        // Leads the target by six frames of its velocity: at 60 fps and 30 units/s, that is 3
        // units ahead.
        return (player.transform.position + player.GetComponent<Rigidbody>().velocity * Time.deltaTime * 6 - gun.transform.position).normalized;
    }
}
