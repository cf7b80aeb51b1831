using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// v's x and z with other's y.
    /// </summary>
    public static Vector3 XZ(this Vector3 v, Vector3 other)
    {
        return new Vector3(v.x, other.y, v.z);
    }

    /// <summary>
    /// v's y with other's x and z.
    /// </summary>
    public static Vector3 Y(this Vector3 v, Vector3 other)
    {
        return new Vector3(other.x, v.y, other.z);
    }

    public static T RandomItem<T>(this T[] items)
    {
        return items[Random.Range(0, items.Length)];
    }
}
