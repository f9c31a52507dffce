/*
 * Fades every Renderer under this object, inactive ones included, to a target alpha with DOTween.
 * DoTransparency first kills the tweens of its previous call so two fades never compete. It
 * returns the last tween it started, or null when there are no renderers.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SetItemTransparency : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    List<Tweener> tweeners = new List<Tweener>();

    public Tweener DoTransparency(float value, float duration)
    {

        foreach (Tweener item in tweeners)
        {
            item.Kill();
        }
        tweeners.Clear();

        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        foreach (Renderer item in renderers)
        {
            Color color = item.material.color;
            color.a = value;
            Tweener tweener = item.material.DOColor(color, duration);
            tweeners.Add(tweener);
        }

        if (tweeners.Count > 0)
        {
            return tweeners[tweeners.Count - 1];
        }

        return null;
    }
}
