using System.Collections.Generic;
using UnityEngine;

namespace Rooster
{
    /// <summary>Despawn keeps an object, inactive, for the next Spawn of its name.</summary>
    public static class PoolUtils
    {
        private static readonly Dictionary<string, List<Transform>> pool = new Dictionary<string, List<Transform>>();

        public static Transform Spawn(string name, Vector3 position, Quaternion rotation)
        {
            List<Transform> free = Free(name);
            free.RemoveAll(t => t == null);
            Transform spawned = free.Count > 0 ? free[0] : Object.Instantiate(Resources.Load<GameObject>(name), position, rotation).transform;
            free.Remove(spawned);
            spawned.name = name;
            spawned.position = position;
            spawned.gameObject.SetActive(true);
            return spawned;
        }

        public static T Spawn<T>(string name, Vector3 position, Quaternion rotation) where T : Component
        {
            return Spawn(name, position, rotation).GetComponent<T>();
        }

        public static void Despawn(Transform t)
        {
            t.gameObject.SetActive(false);
            if (!Free(t.name).Contains(t))
            {
                Free(t.name).Add(t);
            }
        }

        private static List<Transform> Free(string name)
        {
            if (!pool.ContainsKey(name))
            {
                pool[name] = new List<Transform>();
            }
            return pool[name];
        }
    }
}
