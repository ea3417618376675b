/*
 * Empty component that declares no fields or methods, so attaching it adds no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class BallController_Keys : MonoBehaviour {
}
