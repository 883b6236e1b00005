/*
 * A serializable pair of a stat type and an integer amount, so it can be edited in the inspector
 * inside arrays such as Food.values.
 */
using UnityEngine;

[System.Serializable]
public class StatValuePair
{
    public StatType type;
    public int value;
}
