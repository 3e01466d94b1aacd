/*
 * Extension methods on GameObject: a component lookup that logs an error through the project's
 * Debug wrapper when the object or the component is missing, child creation and attachment by
 * setting transform.parent, and setting the text of a TextMesh through that lookup.
 */
using UnityEngine;

public static class ExtensionGameObject {

    /// <summary>
    /// 安全にコンポーネントを参照
    /// 参照出来ない場合エラーを投げる
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static T GetSafeComponent<T>(this GameObject obj) where T : Component {
        // 不正なゲームオブジェクトなら処理しない
        if(obj == null) {

            // Unity's == also treats a destroyed object as null. Callers get null back and must
            // check for it.
            Debug.LogError("Expected to call gameobject but found null");
            return null;
        }

        var ret = obj.GetComponent<T>();

        // 存在しなければエラー
        if (ret == null) {

            var type = typeof(T);
            Debug.LogError("Expected to find component of type " +
                           type + " but found none", obj);
        }

        // The component may be null here after the error has been logged.
        return ret;
    }

    /// <summary>
    /// 自身を親として新しい子オブジェクトを作成
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject CreateChild(this GameObject obj, string name) {

        // The new object is created at the world origin, and setting parent keeps that world
        // position.
        return new GameObject(name) {
            transform = { parent = obj.transform }
        };
    }

    /// <summary>
    /// 子（アタッチ先）に指定オブジェクトを設定
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="childGameObject"></param>
    static public void AddChild(
      this GameObject obj, GameObject childGameObject) {
        childGameObject.transform.parent = obj.transform;
    }

    /// <summary>
    /// 拡張メソッド定義
    /// テキスト設定
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="text"></param>
    public static void SetText(this GameObject obj, string text) {

        // When there is no TextMesh, the call only logs an error and changes nothing.
        var txt = obj.GetSafeComponent<TextMesh>();
        if (txt != null) {
            txt.text = text;
        }

    }

}
