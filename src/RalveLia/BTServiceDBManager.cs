/*
 * Lazily creates one persistent GameObject that holds the SimpleSQLManager database component and
 * exposes it statically. EnableDB instantiates the BTServiceDBManager prefab from Resources when
 * no instance exists. The new copy's Awake claims Instance, caches the component and keeps it
 * across scene loads. OnDestroy clears Instance, so a later EnableDB can create it again.
 */
using SimpleSQL;
using UnityEngine;

namespace RalveLia
{
    public class BTServiceDBManager : MonoBehaviour
    {
        public static BTServiceDBManager Instance { get; private set; }
        public static SimpleSQLManager SimpleSQLManager { get { return Instance.DbContext; } }
        public SimpleSQLManager DbContext { get; private set; }

        public static void EnableDB()
        {
            if (Instance == null)
            {
                var prefab = Resources.Load<GameObject>("BTServiceDBManager");
                Instantiate(prefab);
            }
            else
            {
                //singleton exist
            }
        }

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DbContext = GetComponent<SimpleSQLManager>();

                DontDestroyOnLoad(Instance);
            }
            else
            {
                Destroy(this);
            }
        }

        private void OnDestroy()
        {
            // A destroyed duplicate leaves the live instance in place.
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
