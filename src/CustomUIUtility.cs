/*
 * Change-detecting setters: each writes newValue through ref only when it differs and returns
 * whether it changed, so callers can act only on real changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomUIUtility
{
    public static bool SetColor(ref Color currentValue, Color newValue)
    {
        // The channels are compared with exact float equality, so a difference in any one channel
        // counts as a change.
        if ((((currentValue.r == newValue.r) && (currentValue.g == newValue.g)) && (currentValue.b == newValue.b)) && (currentValue.a == newValue.a)) {
            return false;
        }
        currentValue = newValue;
        return true;
    }

    public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
    {
        if (currentValue.Equals(newValue)) {
            return false;
        }
        currentValue = newValue;
        return true;
    }

    public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
    {
        // Two nulls count as equal; otherwise currentValue.Equals decides, so a type's own
        // override sets the rule.
        if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue))) {
            return false;
        }
        currentValue = newValue;
        return true;
    }
}
