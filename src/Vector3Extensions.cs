using UnityEngine;

public static class Vector3Extensions
{
    /// <summary>
    /// True when the squared distance is below precision.
    /// </summary>
    public static bool AlmostEquals(this Vector3 a, Vector3 b, float precision)
    {
        return (a - b).sqrMagnitude < precision;
    }
}
