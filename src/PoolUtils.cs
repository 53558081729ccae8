using System.Collections.Generic;
using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Despawn deactivates an object and keeps it under its name for the next Spawn of that prefab.
    /// </summary>
    public static class PoolUtils
    {
        private static readonly Dictionary<string, List<Transform>> pool = new Dictionary<string, List<Transform>>();

        public static Transform Spawn(string name, Vector3 position, Quaternion rotation)
        {
            List<Transform> free;
            if (pool.TryGetValue(name, out free))
            {
                free.RemoveAll(t => t == null);
                if (free.Count > 0)
                {
                    Transform t = free[0];
                    free.RemoveAt(0);
                    t.position = position;
                    t.gameObject.SetActive(true);
                    return t;
                }
            }
            GameObject go = Object.Instantiate(Resources.Load<GameObject>(name), position, rotation);
            go.name = name;
            return go.transform;
        }

        public static T Spawn<T>(string name, Vector3 position, Quaternion rotation) where T : Component
        {
            return Spawn(name, position, rotation).GetComponent<T>();
        }

        public static void Despawn(Transform t)
        {
            t.gameObject.SetActive(false);
            List<Transform> free;
            if (!pool.TryGetValue(t.name, out free))
            {
                pool[t.name] = free = new List<Transform>();
            }
            if (!free.Contains(t))
            {
                free.Add(t);
            }
        }
    }
}
