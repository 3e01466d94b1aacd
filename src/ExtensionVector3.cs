/*
 * Formats a Vector3 as "{x:1, y:2, z:3}" using the default float formatting. C# always prefers
 * Vector3's own ToString to an extension method, so this runs only when called as
 * ExtensionVector3.ToString(v).
 */
using UnityEngine;
 
public static class ExtensionVector3 {

    /// <summary>
    /// 文字列として変換
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="vector">Vector.</param>
    static public string ToString(this Vector3 vector) {

        string ret = "{x:" +
                      vector.x + ", y:" +
                      vector.y + ", z:" +
                      vector.z + "}";
        return ret;
    }
}
