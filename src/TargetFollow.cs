/*
 * Moves this object toward the target's position plus the offset taken at StartFollow, with a Lerp
 * run in FixedUpdate, Update or LateUpdate, as updateType picks. Awake disables the component, and
 * it runs only after StartFollow enables it, which Awake calls itself when autoStartFollow is set
 * and a target is assigned. Axes that are turned off keep their current coordinate.
 */
using UnityEngine;

public class TargetFollow : MonoBehaviour
{
    public Transform target;
    public UpdateType updateType;
    public bool autoStartFollow;
    public float targetSmooth = 30f;
    public float smoothing = 30f;
    public float smoothingSpeed = 0.3f;
    public bool followX = true;
    public bool followY = true;
    public bool followZ = true;

    private Vector3 offset;

    void Awake()
    {
        this.enabled = false;
        if (autoStartFollow && target != null)
        {
            StartFollow();
        }
    }

    public void StartFollow(Transform target = null)
    {
        if (target != null)
        {
            this.target = target;
        }
        if (this.target == null)
        {
            throw new UnityException("No Target To Follow");
        }
        // The offset is fixed here, so a new target needs another StartFollow to measure it again.
        offset = transform.position - this.target.position;
        this.enabled = true;
    }

    public void StopFollow()
    {
        this.enabled = false;
    }

    void FixedUpdate()
    {
        if (updateType == UpdateType.FixedUpdate)
            Follow();
    }
    void Update()
    {
        if (updateType == UpdateType.Update)
            Follow();
    }
    void LateUpdate()
    {
        if (updateType == UpdateType.LateUpdate)
            Follow();
    }

    void Follow()
    {
        if (target == null || (!followX && !followY && !followZ))
        {
            return;
        }

        // smoothing eases toward targetSmooth; with both at 30 it stays 30, and with a deltaTime
        // of 0.02 that gives a Lerp factor of 0.6.
        smoothing = Mathf.Lerp(smoothing, targetSmooth, Time.deltaTime * smoothingSpeed);
        Vector3 targetCamPos = target.transform.position + offset;

        if (!followX)
        {
            targetCamPos.x = transform.position.x;
        }
        if (!followY)
        {
            targetCamPos.y = transform.position.y;
        }
        if (!followZ)
        {
            targetCamPos.z = transform.position.z;
        }

        transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
    }
}
