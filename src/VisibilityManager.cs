/*
 * Swaps every active object that has a renderer for a stub from stubPrefab, placed at the object's
 * position, sized to its renderer bounds and linked through VisibilityController. Each original is
 * deactivated, so the stub's visibility callbacks decide when it shows. The character, this
 * object, cameras and ExcludeFromAreas objects are skipped. Afterwards the prefab is deactivated
 * and the manager destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class VisibilityManager : MonoBehaviour {
	
	public GameObject character;

	public GameObject stubPrefab;

	private UnityScript.Lang.Array gos;
	
	public VisibilityManager () {
		gos = new UnityScript.Lang.Array();
	}

	public void Awake () {
		gos = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		
		for (int i = 0; i < gos.length; i++) {
			
			GameObject go = gos[i] as GameObject;
			if (go == character || go == gameObject)
				continue;
			
			if (!go.activeInHierarchy || go.camera)
				continue;
			
			ExcludeFromAreas exclude = go.GetComponent<ExcludeFromAreas>();
			if (exclude != null)
				continue;
			
			if (go.renderer) {
				GameObject clone = UnityEngine.Object.Instantiate(stubPrefab) as GameObject;
				clone.name = go.name + " (Clone)";
				clone.layer = go.layer;
	
				
				clone.transform.position = go.transform.position;
				clone.transform.localScale = go.renderer.bounds.size;
				
				VisibilityController c = clone.GetComponent<VisibilityController>();
				
				c.linkedObject = go;
				go.SetActive(false);
			}
		}
		stubPrefab.SetActive(false);
		UnityEngine.Object.Destroy(gameObject);
	}
}
