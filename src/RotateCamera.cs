/*
 * Keeps the camera's z rotation at the offset from the player rotator measured at Start,
 * reapplying it every physics step.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour 
{
    [SerializeField] Transform playerRotator = null;

    float offset;
    void Start()
    {
        offset = playerRotator.localEulerAngles.z - transform.localEulerAngles.z;
    }

    void FixedUpdate()
    {
        Vector3 angle = transform.localEulerAngles;
        angle.z = playerRotator.localEulerAngles.z - offset;
        transform.localEulerAngles = angle;
    }
}
