/*
 * Drives a display-only ship: it pauses the UI at start, then each frame sets the exhaust to
 * powerRatio and spins the body about its forward axis.
 */
using UnityEngine;

public class DemoPlayerShip : MonoBehaviour
{
    public float powerRatio;
    public float rotationSpeed;
    public UI ui;
    public PlayerShipExhaust exhaust;

    private void Start()
    {
        ui.SetPause(true);
    }

    private void Update()
    {
        exhaust.SetPowerRatio(powerRatio);
        GetComponent<Rigidbody>().AddTorque(transform.forward * rotationSpeed * Time.deltaTime, ForceMode.Acceleration);
    }
}
