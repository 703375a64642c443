/*
 * Flies the player's ship from input actions. Each physics step reads Move, Look and Fire, then
 * adds thrust and roll with separate forward and backward speed caps, keeps velocity along the
 * nose, and drives the gun, exhaust and camera shake. Each frame a raycast along the nose tells
 * the UI whether a Destructible is in range. Steering and firing stop while the UI is paused.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Cinemachine;

public class PlayerShip : MonoBehaviour
{

    public CinemachineVirtualCamera cinemachine;
    public Gun gun;
    public UI ui;

    public Vector2 acceleration;

    public float maxSpeedForward;
    public float maxSpeedBackwards;
    public Vector3 torque;

    private PlayerShipExhaust exhaust;
    private Rigidbody r;
    private PlayerInput input;

    void Awake()
    {
        r = GetComponent<Rigidbody>();
        input = GetComponent<PlayerInput>();
        exhaust = GetComponent<PlayerShipExhaust>();
    }

    // Start is called before the first frame update
    void Start()
    {
        ui.SetPause(false);
    }

    private void OnDestroy()
    {
        if(ui)
        {
            ui.SetMouseLocked(false);
        }
    }

    public void OnPause()
    {
        ui.TogglePause();
    }

    private void FixedUpdate()
    {
        Move(input.actions.FindAction("Move").ReadValue<Vector2>());
        Look(input.actions.FindAction("Look").ReadValue<Vector2>());
        Fire(input.actions.FindAction("Fire").ReadValue<float>());
    }

    // Update is called once per frame
    void Update()
    {
        RefreshCursorLock();

    }

    private void RefreshCursorLock()
    {
        bool lockCursor = false;

        // Layer-8 hits are skipped, and the cursor locks only when the nearest remaining hit
        // within laser range is a Destructible.
        RaycastHit[] all = Physics.RaycastAll(transform.position, transform.forward, gun.GetLaserMaxDistance());
        if (all.Length > 0)
        {
            RaycastHit? closest = null;
            foreach (RaycastHit h in all)
            {
                // Skips hits farther than the best so far, since RaycastAll returns hits in no set
                // order.
                if (closest != null && h.distance >= closest.Value.distance)
                {
                    continue;
                }

                if (h.collider.gameObject.layer != 8)
                {
                    closest = h;
                }
            }

            lockCursor = closest != null && closest.Value.collider.gameObject.GetComponent<Destructible>() != null;
        }
        
        ui.SetCursorLock(lockCursor);
    }

    private void Fire(float triggered)
    {
        if(ui.paused)
        {
            return;
        }

        // Only a fully pressed trigger fires, and the gun's cooldown limits the rate.
        if(triggered == 1)
        {
            gun.Fire();
            ui.AnimateFire();
        }

    }

    private void Move(Vector2 input)
    {
        var channel = cinemachine.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        
        if(ui.paused)
        {
            channel.m_AmplitudeGain = 0;
            return;
        }

        // x is strafe and y is thrust, each scaled by its own acceleration component.
        Vector2 processed = input * Time.fixedDeltaTime * acceleration;

        r.velocity += transform.forward * processed.y;
        r.velocity += transform.right * processed.x;

        bool isForward = Vector3.Dot(r.velocity, transform.forward) > 0;

        float maxSpeed = isForward ? maxSpeedForward : maxSpeedBackwards;

        // Scales the whole velocity, sideways part included, down to the cap chosen by direction.
        if (r.velocity.magnitude > maxSpeed)
        {
            r.velocity *= maxSpeed / r.velocity.magnitude;
        }

        r.AddRelativeTorque(-Vector3.forward * input.x * Time.fixedDeltaTime * torque.z, ForceMode.Acceleration);

        // Shake is zero below a sixth of max speed and full from half. For example, 0.3 of max
        // gives 0.9 - 0.5 = 0.4.
        channel.m_AmplitudeGain = Mathf.Clamp(r.velocity.magnitude / maxSpeed * 3 - 0.5F, 0, 1);

        if (isForward)
        {
            exhaust.SetPowerRatio(input.magnitude * r.velocity.magnitude / 4);
        } else
        {
            exhaust.SetPowerRatio(0);
        }
    }

    private void Look(Vector2 look)
    {
        if(ui.paused)
        {
            return;
        }

        Vector2 processed = look * Time.fixedDeltaTime;
        
        float sign = Mathf.Sign(Vector3.Dot(r.velocity, transform.forward));
        // Runs after Move in the same step, so sideways thrust ends up as speed along the nose and
        // the ship never drifts sideways.
        r.velocity = sign * transform.forward * r.velocity.magnitude;

        r.AddRelativeTorque(Vector3.up * processed.x * torque.x, ForceMode.Acceleration);
        r.AddRelativeTorque(Vector3.right * -processed.y * torque.y, ForceMode.Acceleration);
    }
}
