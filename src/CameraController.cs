/*
 * A singleton component that exposes the camera assigned to it in the inspector.
 */
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    public Camera ThisCamera;
}
