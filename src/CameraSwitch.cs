/*
 * When this object enters a trigger tagged CameraZone, that zone's forceCamera gets priority 10
 * and every other listed camera gets 0, so Cinemachine blends to it. Leaving any such zone gives
 * priority 10 back to defaultCamera in the same way.
 */
using Cinemachine;
using System.Collections.Generic;
using UnityEngine;

public class CameraSwitch : MonoBehaviour
{
    public List<CinemachineVirtualCamera> allCameras;
    public CinemachineVirtualCamera defaultCamera;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("CameraZone"))
        {
            // The tagged collider must carry a CameraZone component for this lookup to work.
            CinemachineVirtualCamera focusCamera = other.GetComponent<CameraZone>().forceCamera;

            foreach(CinemachineVirtualCamera camera in allCameras)
            {
                if (camera == focusCamera)
                {
                    camera.Priority = 10;
                } else
                {
                    camera.Priority = 0;
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("CameraZone"))
        {
            foreach (CinemachineVirtualCamera camera in allCameras)
            {
                if (camera == defaultCamera)
                {
                    camera.Priority = 10;
                }
                else
                {
                    camera.Priority = 0;
                }
            }
        }
    }
}
