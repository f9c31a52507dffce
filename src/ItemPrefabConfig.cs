/*
 * Holds prefabs set in the inspector alongside an array of spawn entries of type T.
 */
using UnityEngine;

public class ItemPrefabConfig<T> : MonoBehaviour
{
    public GameObject[] itemPrefabs;
    public T[] itemSpawnArray;
}
