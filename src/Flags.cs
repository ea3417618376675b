/*
 * Holds one global flag, launching, shared through a static field.
 */
using UnityEngine;

public class Flags : MonoBehaviour {

	public static bool launching = false;
}
