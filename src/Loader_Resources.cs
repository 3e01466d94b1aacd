/*
 * The other part of Loader: Load<T> loads a named asset from Resources (Resources直下).
 */
using UnityEngine;

public partial class Loader {

    /// <summary>
    /// アセット取得
    /// Resources直下
    /// </summary>
    /// <returns>The asset, or null when none has that name and type.</returns>
    /// <param name="name">Name.</param>
    static public T Load<T>(string name) where T : UnityEngine.Object {

        return Resources.Load<T>(name);
    }

}
