/*
 * Drives a bomb made of numbered child bodies. Awake collects the bodies, SetPosition shows a
 * given count of them and turns the bomb to a column, and the explosion hides the bodies one by
 * one and spawns an effect at each. As a pool item, it counts as available while inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackBoom : MonoBehaviour, ItemPool<GameObject>.IsItemAvailable
{
    [SerializeField]
    private AudioClip explosionAudioEffect;

    private const float DEGREE = 37.44f;

    private GameObject[] bodyObjects;

    [SerializeField]
    private GameObject explosionPrefab;

    private void Awake()
    {
        List<GameObject> bodies = new List<GameObject>();
        // Looks up BoomBody (0), BoomBody (1) and so on, stopping at the first missing index, so
        // bodies after a gap are never found.
        for (int i = 0;; i++)
        {
            Transform body = this.transform.Find("BoomBody (" + i + ")");
            if (body != null)
            {
                bodies.Add(body.gameObject);
            }
            else
            {
                break;
            }
        }

        bodies.Reverse();
        this.bodyObjects = bodies.ToArray();
    }

    public void SetPosition(int column, int booms)
    {
        for (int i = 0; i < this.bodyObjects.Length; i++)
        {
            // Indexes from the end of the reversed array, so the first booms bodies in name order
            // stay active. With 3 bodies and booms 2, BoomBody (0) and (1) show and (2) hides.
            bodyObjects[this.bodyObjects.Length - 1 - i].SetActive(i < booms);
        }

        Vector3 angs = transform.eulerAngles;
        // Column 0 gives z = -93.6, and each further column adds 37.44 degrees, so column 2 gives
        // -18.72.
        angs.z = -93.6f + column * BlackBoom.DEGREE;
        transform.eulerAngles = angs;
    }

    private void PlayExplosion(float delay)
    {
        this.Invoke("Explosion", delay);
    }

    private void Explosion()
    {
        AudioManager.PlayEffect(this.explosionAudioEffect, 1f);

        for (int i = 0; i < this.bodyObjects.Length; i++)
        {
            var body = this.bodyObjects[i];
            System.Action callback = () =>
            {
                this.OnBodyExplosion(body);
            };

            // Body i explodes i * 0.1 s after the sound, starting with the highest-numbered body.
            this.DelayInvoke(i * 0.1f, callback);
        }
    }

    private void OnBodyExplosion(GameObject body)
    {
        body.SetActive(false);
        GameObject.Instantiate(explosionPrefab, body.transform.position, Quaternion.identity);
    }

    public bool IsItemAvailable(GameObject item)
    {
        return !item.activeSelf;
    }
}
