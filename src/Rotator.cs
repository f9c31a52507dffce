/*
 * Spins the transform each frame by rotation degrees per second, scaled by speed.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 rotation = Vector3.zero;
    public float speed = 1f;

    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(rotation * Time.deltaTime * speed);
    }
}
