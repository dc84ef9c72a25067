/*
 * Pools GameObjects by prefab name so deactivated instances are reactivated instead of cloned
 * again. Callers hand an object back by deactivating it, and each name's list holds its instances,
 * active or not, until Flush, Clear or Delete drops them. The name overload reads the pool. When
 * the name is unknown or the pooled lookup throws, it loads the prefab from Resources and defers
 * to the prefab overload. Flush destroys pooled objects, while Clear and Delete only forget them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalviNor
{
    //quick Usage: 
    //ReuseableObjectManager.Instantiate(prefab, position, rotation);
    public static class ReuseableObjectManager
    {
        /// <summary>
        /// Keyed by prefab name, not the prefab itself, so two prefabs with the same name share one
        /// list.
        /// </summary>
        private static Dictionary<string, List<GameObject>> _objectPool = new Dictionary<string, List<GameObject>>();
        public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (_objectPool.ContainsKey(prefab.name))
            {
                var objs = _objectPool[prefab.name];
                for (var i = 0; i < objs.Count; ++i)
                {
                    // Entries destroyed elsewhere read as null under Unity's equality and are
                    // dropped from the list as they are met.
                    if (objs[i] == null)
                    {
                        objs.RemoveAt(i);
                        continue;
                    }
                    if (objs[i].activeSelf == false)
                    {
                        // A reused object takes the position and rotation as local values, whereas
                        // a fresh one from Object.Instantiate takes them as world values; the two
                        // agree only when the object has no parent.
                        objs[i].transform.localPosition = position;
                        objs[i].transform.localRotation = rotation;
                        objs[i].gameObject.SetActive(true);
                        return objs[i];
                    }
                }
                var newObj = Object.Instantiate(prefab, position, rotation);
                objs.Add(newObj);
                objs = null;
                return newObj;
            }
            else
            {
                var objs = new List<GameObject>();
                var newObj = Object.Instantiate(prefab, position, rotation);
                objs.Add(newObj);
                _objectPool.Add(prefab.name, objs);
                objs = null;
                return newObj;
            }
        }
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            if (_objectPool.ContainsKey(prefabName))
            {
                try
                {
                    // Reuses an inactive pooled object, else clones the first pooled object as the
                    // template, so any changed state on it is copied too; the clone joins this pool, active.
                    var objs = _objectPool[prefabName];
                    var obj = objs.Find(o => o != null && o.activeSelf == false);
                    if (obj == null)
                    {
                        obj = Object.Instantiate(objs[0], position, rotation);
                        objs.Add(obj);
                    }
                    else
                    {
                        obj.transform.localPosition = position;
                        obj.transform.localRotation = rotation;
                    }
                    obj.SetActive(true);
                    return obj;
                }
                catch (System.Exception ex)
                {
                    // Reached, for example, after Clear: the key remains with an empty list, so
                    // objs[0] throws, and the prefab is reloaded from Resources and added back to
                    // the same pool. If Resources has nothing by that name, prefab is null and the
                    // prefab overload throws on prefab.name.
                    Debug.LogError(ex.Message);
                    var prefab = Resources.Load(prefabName) as GameObject;
                    return Instantiate(prefab, position, rotation);
                }
            }
            else
            {
                var prefab = Resources.Load(prefabName) as GameObject;
                return Instantiate(prefab, position, rotation);
            }
        }
        public static bool Flush(string prefabName, uint remainingObjectsNumber = 0)
        {
            if (!_objectPool.ContainsKey(prefabName))
            {
                return false;
            }

            var objs = _objectPool[prefabName];
            // Walks backwards so RemoveAt does not shift entries not yet visited.
            for (var i = objs.Count - 1; i >= 0; --i)
            {
                // With 0 every object is destroyed, active ones included; any other value removes
                // only inactive objects and ones destroyed elsewhere, and does not cap the count kept.
                if (remainingObjectsNumber == 0 || objs[i] == null || objs[i].activeSelf == false)
                {

                    Object.Destroy(objs[i]);
                    objs.RemoveAt(i);
                }
            }
            objs = null;
            return true;
        }
        public static bool Clear(string prefabName)
        {
            if (!_objectPool.ContainsKey(prefabName))
            {
                return false;
            }
            // Objects are not destroyed; they stay in the scene but are no longer reused, and the
            // empty list keeps the name registered.
            _objectPool[prefabName].Clear();
            return true;
        }
        public static bool Delete(string prefabName)
        {
            //先清除
            if (!Clear(prefabName))
            {
                return false;
            }

            // With the key gone, the next request by name loads from Resources again.
            _objectPool.Remove(prefabName);
            return true;
        }
    }
}
