/*
 * Drives a sprite-based bar. The value property scales the fill sprite's local x relative to the
 * width it had when Init ran. The cr_Show and cr_Hide overrides fade the alpha of the back and
 * fill sprites over anim_time. Init must run before value is set, because the setter writes
 * through fill_trans.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HealthIndicator : SimpleIndicator
{
    public SpriteRenderer sr_fill;
    private Transform fill_trans;
    private float base_x_scale;
    private float x_scale;
    /// <summary>
    /// Reused on every set of value, and its y and z stay 1, so setting value also resets the
    /// fill's y and z scale to 1.
    /// </summary>
    private Vector3 tmp_vect = Vector3.one;
    public bool show = true;
    public override void Init() {
        if (inited)
            return;
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);
        fill_trans = sr_fill.transform;
        base_x_scale = fill_trans.localScale.x;
        x_scale = base_x_scale;
        inited = true;
    }

    public float value {
        get {return x_scale / base_x_scale;}
        set {
            // Example: with a base x scale of 2, value 0.25 gives x_scale 0.5, and reading value
            // back gives 0.5 / 2 = 0.25.
            x_scale = base_x_scale * value;
            tmp_vect.x = x_scale;
            fill_trans.localScale = tmp_vect;
        }
    }

    protected override IEnumerator cr_Show() {
        // When show is false, the fade-in is skipped and both sprites keep their current colour.
        if (!show)
            yield break;
        var col = Color.white;
        var time = 0f;
        while (time < anim_time) {
            yield return null;
            time += Time.deltaTime;
            col.a = time / anim_time;
            sr_back.color = col;
            sr_fill.color = col;
        }
    }

    protected override IEnumerator cr_Hide() {
        var col = Color.white;
        var time = anim_time;
        while (time > 0) {
            yield return null;
            time -= Time.deltaTime;
            col.a = time / anim_time;
            sr_back.color = col;
            sr_fill.color = col;
        }
    }
}
