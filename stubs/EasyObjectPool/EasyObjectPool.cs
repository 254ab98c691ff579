// Stand-in for the Easy Object Pool plug-in: a named pool of one prefab.
using System.Collections.Generic;
using UnityEngine;

namespace MarchingBytes
{
    public class EasyObjectPool : MonoBehaviour
    {
        public string poolName;
        public GameObject prefab;
        private readonly List<GameObject> pooled = new List<GameObject>();

        /// <summary>Reuses an inactive copy or instantiates a new one under the pool, then places and activates it.</summary>
        public GameObject Spawn(string name, Vector3 position, Quaternion rotation)
        {
            if (name != poolName)
            {
                Debug.LogError("Invalid pool name specified: " + name);
                return null;
            }
            pooled.RemoveAll(g => g == null);
            var go = pooled.Find(g => !g.activeSelf);
            if (go == null)
            {
                go = Instantiate(prefab, transform);
                go.name = prefab.name;
                pooled.Add(go);
            }
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
            return go;
        }

        /// <summary>Deactivates the object and keeps it for the next Spawn.</summary>
        public void Despawn(GameObject go)
        {
            go.SetActive(false);
        }
    }
}
