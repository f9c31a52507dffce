/*
 * Shows a splash object for splashTime seconds on the first Awake in the process and destroys any
 * later copy at once, since launched is static.
 */
using UnityEngine;

public class ProducerSplash : MonoBehaviour
{
    private static bool launched = false;

    public float splashTime = 0.4f;

    // Use this for initialization
    void Awake()
    {
        if (launched)
        {
            DestroySplash();
        }
        else
        {
            launched = true;
            // Invoke finds the method by its name string, so renaming DestroySplash requires
            // changing this string too.
            Invoke("DestroySplash", splashTime);
        }
    }

    void DestroySplash()
    {
        Destroy(gameObject);
    }
}
