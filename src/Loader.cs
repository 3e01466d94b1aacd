/*
 * Loads a named asset as a TextAsset or as a plain UnityEngine.Object by calling the class's
 * generic Load<T> and returning its result unchanged.
 */
using UnityEngine;
using System; // Action用参照

public partial class Loader {

    /// <summary>
    /// テキストアセット取得
	/// Resources直下
    /// </summary>
    /// <returns>The text.</returns>
    /// <param name="name">Name.</param>
    static public TextAsset LoadText(string name) {

        return Load<TextAsset>(name);
    }

    /// <summary>
    /// オブジェクトアセット取得
    /// Resources直下
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="name">Name.</param>
    static public UnityEngine.Object LoadObject(string name) {

        return Load<UnityEngine.Object>(name);
    }

}
