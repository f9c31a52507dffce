/*
 * Holds a per-block coin flag and a coin animation prefab.
 */
using UnityEngine;

public class BlockCoin : MonoBehaviour
{
    public bool hasCoin;
    public GameObject coinAnimPrefab;

    private void BrokedOneBlock(Transform broker)
    {
    }
}
