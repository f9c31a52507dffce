/*
 * Counts down timeInterval seconds each frame; when the timer drops below zero it resets the timer
 * and moves the sibling SkyColorChanger to its next color.
 */
using UnityEngine;

[RequireComponent(typeof(SkyColorChanger))]
public class AutoChangeSkyColor : MonoBehaviour
{
    public float timeInterval = 10f;
    private float timer;

    private SkyColorChanger skyColorChanger;

    private void Awake()
    {
        skyColorChanger = GetComponent<SkyColorChanger>();
    }

    private void Start()
    {
        this.timer = this.timeInterval;
    }

    private void Update()
    {
        this.timer -= Time.deltaTime;
        if (this.timer < 0f)
        {
            this.timer = this.timeInterval;
            this.skyColorChanger.NextColor(true);
        }
    }
}
