/*
 * Parses text shaped like "(1.5, 2, 3)" into a Vector3. Fewer than three comma-separated parts
 * throw, and extra parts are ignored.
 */
using UnityEngine;

public static class _StringExtensions
{
    public static Vector3 StringToVector3(this string name)
    {
        name = name.Replace("(", string.Empty).Replace(")", string.Empty);
        string[] strArr = name.Split(',');
        return new Vector3(float.Parse(strArr[0]), float.Parse(strArr[1]), float.Parse(strArr[2]));
    }
}
