/*
 * Keeps this object on the target each frame, shifted vertically by OffsetY.
 */
using UnityEngine;

[System.Serializable]
public class ShadowController : MonoBehaviour
{
    public float OffsetY = -0.25f;
    public GameObject target;

    private GameObject player;

    public virtual void Update()
    {
        gameObject.transform.position = target.transform.position;
        // The offset is added after copying the target's position, so it never builds up across
        // frames; the default sits 0.25 below.
        float newY = gameObject.transform.position.y + OffsetY;
        Vector3 pos = gameObject.transform.position;
        pos.y = newY;
        gameObject.transform.position = pos;
    }
}
