/*
 * Helpers for working across several loaded scenes: locating the scene that owns an object,
 * creating a prefab copy inside a named scene, and collecting components by interface.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class SceneUtil {
	/// <summary>
	/// Matches the object's root against every loaded scene's roots; returns null when none
	/// matches.
	/// </summary>
	public static string GetSceneNameByObject(GameObject obj){
		GameObject rootObj = obj.transform.root.gameObject;
		for (int i = 0; i < SceneManager.sceneCount; i++) {
			Scene scene = SceneManager.GetSceneAt (i);
			foreach (GameObject rootObject in scene.GetRootGameObjects()) {
				if (rootObject == rootObj)
					return scene.name;
			}
		}
		return null;
	}

	// Instantiate to param scene
	// prefab is storaged in any scene
	public static GameObject InstantiateToTheScene(GameObject prefab,string sceneName){
		GameObject obj = Object.Instantiate<GameObject> (prefab);
		obj.layer = LayerMask.NameToLayer (sceneName);
		// Only the direct children get the layer; deeper descendants keep the prefab's layers.
		foreach (Transform tr in obj.transform) {
			tr.gameObject.layer = LayerMask.NameToLayer (sceneName);
		}
		SceneManager.MoveGameObjectToScene (obj, SceneManager.GetSceneByName (sceneName));
		return obj;
	}

	public static T[] FindObjectsOfInterface<T>() where T: class
	{
	    return Object.FindObjectsOfType<Component>()
	            .ToList()
	            .Where(component => component as T != null)
	            .Select(c => c as T)
	            .ToArray();
	}
}
