/*
 * Moves the object at a constant velocity, in units per second, from the chosen Unity update loop.
 * It starts after startMovingTime seconds and disables itself at stopMovingTime when that is above
 * zero.
 */
using UnityEngine;

public class MovingGameItem : MonoBehaviour
{
    public Vector3 speed = Vector3.zero;
    public float startMovingTime = 0;
    public float stopMovingTime = 0;
    public UpdateType updateType = UpdateType.Update;

    private float timer;

    void Update()
    {
        if (updateType == UpdateType.Update)
            Move();
    }

    private void FixedUpdate()
    {
        if (updateType == UpdateType.FixedUpdate)
            Move();
    }

    private void LateUpdate()
    {
        if (updateType == UpdateType.LateUpdate)
            Move();
    }

    void Move()
    {
        // timer is never reset, so re-enabling after a stop disables the component again on its
        // next move. Inside FixedUpdate, Time.deltaTime is the fixed step.
        timer += Time.deltaTime;

        if (stopMovingTime > 0 && timer >= stopMovingTime)
        {
            this.enabled = false;
            return;
        }

        if (timer >= startMovingTime)
        {
            Vector3 pos = transform.position;

            pos += speed * Time.deltaTime;

            transform.position = pos;
        }
    }
}
