/*
 * Orbits this object around center's position about axis by a fixed number of degrees each frame,
 * not scaled by frame time, so the orbit speed follows the frame rate. Start may pick a random
 * direction and scales the extra degrees by a random factor from 0 to 1. Update disables the
 * component once autoDisableAfterTime runs out.
 */
using UnityEngine;

public class Revolution : MonoBehaviour
{
    public Transform center;
    public Vector3 axis = Vector3.forward;
    public float autoRevolutionDegree;
    public float autoRevolutionDegreeAddtion;
    public bool reverse;
    public bool randomReverse;
    public float autoDisableAfterTime;
    void Start()
    {
        if (randomReverse)
            reverse = Random.Range(1, 100) % 2 == 0;
        if (autoRevolutionDegreeAddtion != 0)
        {
            autoRevolutionDegreeAddtion *= Random.Range(0f, 1f);
        }
    }

    void Update()
    {
        if (autoDisableAfterTime > 0f)
        {
            autoDisableAfterTime -= Time.deltaTime;
            if (autoDisableAfterTime <= 0f)
            {
                this.enabled = false;
            }
        }

        if (autoRevolutionDegree != 0 && Time.timeScale > 0f)
            MoveAngle(autoRevolutionDegree + autoRevolutionDegreeAddtion);
    }

    public void MoveAngle(float degree)
    {
        if (center != null)
            transform.RotateAround(center.position, axis, degree * (reverse ? -1f : 1f));
    }
}
