/*
 * Gives each trigger area one bit and shows only the scene objects that overlap an area the
 * activator is inside. Init must run first to reset the shared lists and mask. Each controller's
 * Start then takes the next bit and adds it to an AreaItem on every overlapping object. Trigger
 * events from the activator set or clear the bit and call UpdateVisibility.
 */
using System;
using UnityEngine;

[Serializable]
public class AreaController : MonoBehaviour {
	
	[NonSerialized]
	public static UnityScript.Lang.Array areas;
	
	[NonSerialized]
	public static UnityScript.Lang.Array gos;
	
	[NonSerialized]
	public static int areasMask;
	
	[NonSerialized]
	public static bool enableUpdate;
	
	public bool visibleAtStart;
	
	[NonSerialized]
	public static GameObject activator;
	
	public void Awake () {
		
	}
	
	private int checkMask;
	
	public void Start () {
				
		// The bit index is the number of areas registered before this one, so the third controller
		// gets 2^2 = 4. Reading the length before Push keeps the bits unique.
		checkMask = (int)Mathf.Pow(2, areas.length);
		
		areas.Push(this);

		for (int i = 0; i < gos.length; i++) {
			
			GameObject go = gos[i] as GameObject;
			
			if (!go.activeInHierarchy || go == gameObject || go.camera || go.light)
				continue;
			
			if ((go.GetComponent<AreaController>() != null) || (go.GetComponent<ExcludeFromAreas>() != null))
				continue;
			
			AreaItem areaItem = go.GetComponent<AreaItem>();
			
			if (areaItem == null)
				areaItem = go.AddComponent<AreaItem>();
			
			
			if (areaItem.excluded)
				continue;
			
			bool intersects = false;
			
			if (go.GetComponent<ParticleSystem>() != null)
				intersects = collider.bounds.Contains(go.transform.position);
			
			else if (go.renderer) {
				intersects = collider.bounds.Intersects(go.renderer.bounds);
				
				
				if (go.name == "ParedX")
					Debug.Log (gameObject.name + " -> " + intersects);
			} else if (go.GetComponent<UnityEngine.Animation>() != null || go.particleEmitter != null)
				intersects = collider.bounds.Contains(go.transform.position);
			
			// Each controller runs this loop once, in its own Start, so its bit is added to an
			// object at most once.
			areaItem.mask += intersects ? checkMask : 0;
		}
	}

	public void OnTriggerEnter (Collider other) {
		if (other.gameObject == activator) {
			// The bit test keeps a repeated enter from adding the bit twice, which would carry
			// into the next area's bit.
			if ((areasMask & checkMask) == 0)
				areasMask += checkMask;
			else
				return;
			
			UpdateVisibility();	
		}
	}

	public void OnTriggerExit (Collider other) {
		if (other.gameObject == activator) {
			
			if ((areasMask & checkMask) != 0)
				areasMask -= checkMask;
			else
				return;
			
			
			UpdateVisibility();
		}
	}
	
	public static void UpdateVisibility () {
		// Nothing is toggled until enableUpdate is set.
		if (!enableUpdate)
			return;
		
		// With no area occupied, objects keep their last state rather than all being hidden.
		if (areasMask == 0)
			return;
		
		GameObject go;
		
		for (int i = 0; i < gos.length; i++) {
			go = (gos[i] as GameObject);
			
			AreaItem item = go.GetComponent<AreaItem>();
			// An object with mask 0 overlaps no area and is never toggled here.
			if (item == null || item.excluded || item.mask == 0)
				continue;
			
			go.SetActive (!((item.mask & areasMask) == 0));
		}
		
	}
	
	public static void ShowAllAreas () {
		areasMask = 0;
		
		AreaController ac;
		
		for (int i = 0; i < areas.length; i ++) {
		
			ac = areas[i] as AreaController;
			
			areasMask += ac.checkMask;
		}
		
		UpdateVisibility();
	}
	
	public static void ShowOnlyInitialAreas () {
		areasMask = 0;
		
		AreaController ac;
		
		for (int i = 0; i < areas.length; i ++) {
		
			ac = areas[i] as AreaController;
			
			if (ac.visibleAtStart)
				areasMask += ac.checkMask;
		}
		
		
		UpdateVisibility();
		
	}
	
	public static void Init () {
		AreaController.areas = new UnityScript.Lang.Array();
		AreaController.gos = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));

		areasMask = 0;
		
		enableUpdate = false;
	}
}
