/*
 * Empty component that declares no fields or methods and adds no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class ExcludeFromAreas : MonoBehaviour
{
}
