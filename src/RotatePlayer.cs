/*
 * Tilts the object about local z each physics step from the A and D keys, touch swipes or mouse
 * drags, checked in that priority, then clamps the angle to plus or minus angleBounds.
 */
using UnityEngine;

public class RotatePlayer : MonoBehaviour
{
    [SerializeField] float angleSpeed = 10.0f;
    [SerializeField] float angleBounds = 90.0f;

    Vector3 lastMousePosition = Vector3.one * -1;
    void FixedUpdate()
    {
        Vector3 angle = transform.localEulerAngles;
        // Euler angles come back in 0 to 360, so 350 is read as -10, keeping the clamp symmetric
        // around zero.
        if(angle.z >= 270.0f)
        {
            angle.z -= 360.0f;
        }

        if (Input.GetKey(KeyCode.A))
        {
            angle.z -= angleSpeed;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            angle.z += angleSpeed;
        }
        else if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                // Swiping the full screen width turns 180 degrees.
                var deltaAngle = 180 * touch.deltaPosition.x / Screen.width;
                angle.z += deltaAngle;
            }
        }
        else if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            // Press and release frames only record the position, so the next drag measures from
            // it.
            lastMousePosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            var deltaPoint = Input.mousePosition - lastMousePosition;
            lastMousePosition = Input.mousePosition;
            var deltaAngle = 180.0f * deltaPoint.x / Screen.width;
            angle.z += deltaAngle;
        }

        if (angle.z < -angleBounds)
        {
            angle.z = -angleBounds;
        }
        else if (angle.z > angleBounds)
        {
            angle.z = angleBounds;
        }
        transform.localEulerAngles = angle;
    }
}
