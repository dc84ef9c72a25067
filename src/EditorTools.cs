/*
 * Runs a callback on components of type T on each GameObject in a selection; selection entries
 * that are not GameObjects are skipped.
 */
using UnityEngine;
using UnityEditor;

public static class EditorTools {
	public static void ApplyFunction<T>(object[] selection, EditFunction<T> function,bool includeChild){
		foreach (var obj in selection) {
			GameObject gameObj = obj as GameObject;
			if (gameObj != null)
			{
				if (includeChild) {
					// Includes inactive descendants.
					T[] objects = gameObj.GetComponentsInChildren<T>(true);
					if (objects != null) {
						for (int i = 0; i < objects.Length; i++) {
							function(objects[i]);
						}
					}
				}
				else{
					T component = gameObj.GetComponent<T>();
					// Called even when the object has no such component.
					function(component);
				}
			}
		}
	}
}
