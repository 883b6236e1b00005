/*
 * Scales this object each frame between min_scale and max_scale in step with its squared distance
 * to target, capped at max_range_sqr; with the defaults, a target 50 units away gives scale 2.
 */
using UnityEngine;

public class PopupScaler : MonoBehaviour 
{
    public Transform target;
    public float max_scale = 5;
    public float min_scale = 1;
    public float max_range_sqr = 10000;
    Vector3 one = Vector3.one;

    private void Update()
    {
        float t = Vector3.SqrMagnitude(target.position - transform.position);
        t = Mathf.Clamp(t, 0, max_range_sqr);
        float time = t / max_range_sqr;
        transform.localScale = one*(min_scale+(max_scale-min_scale)*time);
    }
}
