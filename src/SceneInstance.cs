/*
 * Lazily finds and caches a scene object of type T, searching again whenever the cache reads null.
 */
using UnityEngine;

public abstract class SceneInstance<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance ;
	
	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)GameObject.FindObjectOfType (typeof(T));
			}	
			return instance;
		}
	}


	
}
