/*
 * Holds a current value and a maximum for each StatType in two dictionaries. Every setter clamps
 * the current value to 0..max and raises OnValueChanged with the stored value. SetMaxValue is the
 * exception: it changes only the cap, without clamping the current value or raising the event.
 * Reading or writing a stat missing from the dictionaries throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats
{
    public event Action<StatType, int> OnValueChanged;
    Dictionary<StatType,int> current_values;
    Dictionary<StatType,int> max_values;

    /// <summary>
    /// Each stat starts full, at its maximum.
    /// </summary>
    public PlayerStats(int max_hp, int max_en, int max_hunger)
    {
        max_values = new Dictionary<StatType, int>();
        current_values = new Dictionary<StatType, int>();
        max_values.Add(StatType.health, max_hp);
        max_values.Add(StatType.energy, max_en);
        max_values.Add(StatType.hunger, max_hunger);
        current_values.Add(StatType.health, max_hp);
        current_values.Add(StatType.energy, max_en);
        current_values.Add(StatType.hunger, max_hunger);
    }
    /// <summary>
    /// Each supplied value becomes both the starting current value and the maximum.
    /// </summary>
    public PlayerStats(Dictionary<StatType, int> values)
    {
        max_values = new Dictionary<StatType, int>();
        current_values = new Dictionary<StatType, int>();
        foreach (var value in values)
        {
            current_values.Add(value.Key, value.Value);
            max_values.Add(value.Key, value.Value);
        }
    }

    /// <summary>
    /// The setter clamps, so setting energy to -5 stores 0, and callers that subtract costs never
    /// leave a stat negative.
    /// </summary>
    public int this[StatType type]
    {
        get
        {
            return current_values[type];
        }
        set
        {
            int tmp_val = Mathf.Clamp(value, 0, max_values[type]);
            current_values[type] = tmp_val;
            if (OnValueChanged != null)
            {
                OnValueChanged(type, tmp_val);
            }
        }
    }

    public int GetMaxValue(StatType type)
    {
        return max_values[type];
    }
    public int GetCurrentValue(StatType type)
    {
        return current_values[type];
    }
    public void SetMaxValue(StatType type, int value)
    {
        max_values[type] = value;
    }
    public void SetCurrentValue(StatType type, int value)
    {
        value = Mathf.Clamp(value, 0, max_values[type]);
        current_values[type] = value;
        if (OnValueChanged != null)
        {
            OnValueChanged(type, value);
        }
    }
    public void AddValue(StatType type, int value)
    {
        // Example: 90 of 100 plus 25 stores 100, and 10 minus 25 stores 0.
        value = Mathf.Clamp(current_values[type] + value, 0, max_values[type]);
        current_values[type] = value;
        if (OnValueChanged!=null)
        {
            OnValueChanged(type, value);
        }
    }

    public void Incriment(StatType type)
    {
        current_values[type] = Mathf.Clamp(current_values[type]+1, 0, max_values[type]);
        if (OnValueChanged != null)
        {
            OnValueChanged(type, current_values[type]);
        }
    }
    public void Decriment(StatType type)
    {
        current_values[type] = Mathf.Clamp(current_values[type] - 1, 0, max_values[type]);
        if (OnValueChanged != null)
        {
            OnValueChanged(type, current_values[type]);
        }
    }
 }
