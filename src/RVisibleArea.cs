/*
 * Keeps a trigger volume on a reference object and shows only the renderers it overlaps. Init
 * moves the volume into place, then hides every renderer outside its bounds except those under the
 * ignore root. After that, trigger enter and exit switch renderers on and off as objects cross its
 * edge.
 */
using System;
using UnityEngine;

[Serializable]
public class RVisibleArea : MonoBehaviour {

	[NonSerialized]
	public static RVisibleArea instance;

	public GameObject reference;

	public GameObject ignore;

	private UnityScript.Lang.Array gos;

	public RVisibleArea () {
		gos = new UnityScript.Lang.Array();
	}

	public void Awake () {
		RVisibleArea.instance = this;
	}
	
	public void Init () {
		transform.position = reference.transform.position;
		
		gos = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
				
		for (int i = 0; i < gos.length; i++) {
			
			GameObject go = gos[i] as GameObject;
			if (ignore && go.transform.root == ignore.transform)
				continue;

			if (!go.renderer)
				continue;
			
			// Init only hides. A renderer that intersects but is already disabled stays off until
			// a trigger enter.
			if (!collider.bounds.Intersects(go.renderer.bounds)) {
				if (go.renderer)
					go.renderer.enabled = false;
			}
		}

	}

	public void Update () {
		transform.position = reference.transform.position;
	}

	public void OnTriggerExit (Collider other) {
		if (other.gameObject.renderer)
			other.gameObject.renderer.enabled = false;
	}
	
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.renderer)
			other.gameObject.renderer.enabled = true;
	}
}
