/*
 * Copies distances into the camera's per-layer cull distances every frame, so inspector edits take
 * effect at once.
 */
using UnityEngine;

public class CullDistances : MonoBehaviour {

    public float[] distances;
	
    void Update()
    {
        Camera c = GetComponent<Camera>();
        c.layerCullDistances = distances;
    }
}
