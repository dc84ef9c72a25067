/*
 * Registers loaded assets for lookup by object name and groups them by tag, so a whole tag can be
 * dropped at once. ResourcesBundle carries a list of assets and one tag, and every AddResources
 * overload ends in AddResource. Three dictionaries stay in step: name to asset, tag to its assets,
 * and asset back to its tag, which RemoveResource uses to find the right list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalviNor
{
    public class ResourcesBundle : MonoBehaviour
    {
        public string resTag = "common";
        public List<Object> res = new List<Object>();
    }
    public class ResourcesManager : Singleton<ResourcesManager>
    {
        protected string commonKey = "common";
        private Dictionary<string, Object> resourcesDict = new Dictionary<string, Object>();
        //handle tag logics
        private Dictionary<string, List<Object>> tagDict=new Dictionary<string, List<Object>>();
        //handle remove operation
        private Dictionary<Object, string> objectToTagDict=new Dictionary<Object, string>();

        public void AddResource(Object obj, string tag = "")
        {
            // Names are the key, so a second asset with the same name replaces the first here
            // while both stay in their tag lists; an empty tag registers by name only.
            resourcesDict[obj.name] = obj;
            if (!string.IsNullOrEmpty(tag))
            {
                if (!tagDict.TryGetValue(tag, out List<Object> taggedObjects))
                {
                    taggedObjects = new List<Object>();
                    tagDict[tag] = taggedObjects;
                }
                taggedObjects.Add(obj);
                // Each asset remembers one tag, the latest it was added with, and RemoveResource
                // takes it out of that tag's list only.
                objectToTagDict[obj] = tag;
            }
        }
        public void AddResources(string resourcesBundlePath)
        {
            // Resources.Load returns null when nothing is found at the path, and the GetComponent
            // call then throws.
            var go = Resources.Load(resourcesBundlePath) as GameObject;
            AddResources(go.GetComponent<ResourcesBundle>());
        }
        /// <summary>
        /// A coroutine: it has to be run with StartCoroutine, and it registers the bundle only
        /// after the load request completes.
        /// </summary>
        public IEnumerator AddResourcesAsync(string resourcesBundlePath)
        {
            var request = Resources.LoadAsync(resourcesBundlePath);
            yield return request;
            AddResources((request.asset as GameObject).GetComponent<ResourcesBundle>());
        }
        public void AddResources(ResourcesBundle bundle)
        {
            AddResources(bundle.res, bundle.resTag);
        }
        public void AddResources(IEnumerable<Object> collections, string tag)
        {
            foreach(var item in collections)
            {
                AddResource(item, tag);
            }
        }
        public bool RemoveResource(Object obj)
        {
            if (objectToTagDict.TryGetValue(obj,out string tag))
            {
                tagDict[tag].Remove(obj);
                objectToTagDict.Remove(obj);
            }
            // Removes whatever is now stored under the asset's name, even if another asset with
            // that name replaced it.
            return resourcesDict.Remove(obj.name);
        }
        public bool RemoveResourceByName(string name)
        {
            // Throws KeyNotFoundException for a name that was never added.
            return RemoveResource(resourcesDict[name]);
        }
        public bool RemoveResourcesByTag(string tag)
        {
            if(tagDict.TryGetValue(tag,out List<Object> taggedObjects))
            {
                // Iterates a copy because RemoveResource removes from this same list.
                foreach (var item in taggedObjects.ToArray())
                {
                    RemoveResource(item);
                }
                return tagDict.Remove(tag);
            }
            return false;
        }
        public void RemoveResources(IEnumerable<Object> collections)
        {
            foreach(var item in collections)
            {
                RemoveResource(item);
            }
        }
        public void RemoveAllResources()
        {
            resourcesDict.Clear();
            tagDict.Clear();
            objectToTagDict.Clear();
        }
    }
}
