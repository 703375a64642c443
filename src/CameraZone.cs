using Cinemachine;
using UnityEngine;

/// <summary>
/// A trigger area, tagged CameraZone, whose camera CameraSwitch brings forward while the ship is
/// inside.
/// </summary>
public class CameraZone : MonoBehaviour
{
    public CinemachineVirtualCamera forceCamera;
}
