/*
 * Logs this object's position at most once per recordInterval, either on every interval with
 * autoStartRecord or while any of recordKeys is held. When recordRangeZ has exactly two bounds, it
 * logs only inside them. Awake disables the component, so it runs only after it is enabled.
 */
using UnityEngine;

public class TraceRecorder : MonoBehaviour
{
    public float[] recordRangeZ;
    public float recordInterval = 0.5f;
    public bool autoStartRecord;
    public KeyCode[] recordKeys;

    private float timer;

    void Awake()
    {
        this.enabled = false;
    }

    void Start()
    {
        timer = 0;
    }

    void Update()
    {
        // Past the interval the timer stops growing until a log resets it, so a key press logs on
        // its first frame.
        if (timer >= recordInterval)
        {
            if (recordRangeZ.Length == 2)
            {
                if (this.gameObject.transform.position.z < recordRangeZ[0] || this.gameObject.transform.position.z > recordRangeZ[1])
                {
                    return;
                }
            }

            bool keyPressed = false;
            foreach (KeyCode keyCode in recordKeys)
            {
                if (Input.GetKey(keyCode))
                {
                    keyPressed = true;
                    break;
                }
            }
            if (autoStartRecord || keyPressed)
            {
                timer = 0;
                Debug.Log("TracePosition:" + this.gameObject.transform.position);
            }
        }
        else
        {
            timer += Time.deltaTime;
        }
    }
}
