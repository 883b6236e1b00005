/*
 * Stores a duration and six Inspector curves, one for each axis of position and rotation.
 * GetPosition and GetRotation sample the three curves of each group at the same t into a Vector3.
 */
using UnityEngine;

public class TransformCurves : MonoBehaviour 
{
    [SerializeField]
    float time;
    [Header("Position")]
    [SerializeField]
    AnimationCurve position_x;
    [SerializeField]
    AnimationCurve position_y;
    [SerializeField]
    AnimationCurve position_z;
    [Header("Rotation")]
    [SerializeField]
    AnimationCurve rotation_x;
    [SerializeField]
    AnimationCurve rotation_y;
    [SerializeField]
    AnimationCurve rotation_z;

    public float Time
    {
        get
        {
            return time;
        }
    }

    public enum RelocationType { Translate, Position}
    public RelocationType position_changing_type;

    public Vector3 GetPosition(float t)
    {
        // Outside a curve's key range, Evaluate follows that curve's wrap mode.
        return new Vector3(position_x.Evaluate(t), position_y.Evaluate(t), position_z.Evaluate(t));
    }

    public Vector3 GetRotation(float t)
    {
        return new Vector3(rotation_x.Evaluate(t), rotation_y.Evaluate(t), rotation_z.Evaluate(t));
    }
}
