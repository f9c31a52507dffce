/*
 * Decides once, at Start, whether the CanvasScaler on this object matches the reference height or
 * width. It does this by comparing the screen's aspect ratio with the aspect of the standard
 * resolution.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoScaleWithScreen : MonoBehaviour {

    public float standard_width = 1920;
    public float standard_height = 1080;

    // Use this for initialization
    void Start()
    {
        float screenWidth = 0;
        float screenHeight = 0;

        float offset = 0;

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        float standardAspect = standard_width / standard_height;

        float currentAspect = screenWidth / screenHeight;

        // Example: the standard 1920x1080 gives 1.78. A 4:3 screen (1.33) is narrower, so offset
        // becomes about 1.33 and width is matched. Screens that are equal or wider keep offset 0
        // and match height.
        if (currentAspect < standardAspect) {
            offset = standardAspect / currentAspect + offset;
        }

        CanvasScaler canvasScaler = transform.GetComponent<CanvasScaler>();

        if (offset == 0)
        {
            //固定高度
            canvasScaler.matchWidthOrHeight = 1;
        }
        else
        {
            //固定宽度
            canvasScaler.matchWidthOrHeight = 0;
        }

    }

    // Update is called once per frame
    void Update () {
	
	}
}
