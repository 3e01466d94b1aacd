/*
 * Keeps one scene-independent MonoBehaviour per type T. The first Instance access creates it on a
 * new GameObject named after the type, keeps it across scene loads and parents it under the
 * DaemonLocatorRoot object. That root is itself created the same way, through this class. Clear
 * destroys the object and resets the state, so the next access builds a fresh one.
 */
using UnityEngine;
// --
// 内容： シーンに依存しないオブジェクトを常駐させる.
// ↓とは別な物です.
// Treasure/Control/System_Pref/Scripts/DaemonLocator.cs
// --

// ゲーム全体で存在するサービスを管理クラスを実装
//  いつ消滅するかは管理できない
public static class DaemonLocator<T> where T : MonoBehaviour
{
    static T instance_g = null;
    static bool b_initialized_g = false;
    static System.WeakReference target_g = null;
   

    /// <summary>
    ///  ServiceLocatorに登録したサービスを削除する
    /// </summary>
    public static void Clear()
    {
        // Clears the strong reference together with the flag and the weak reference, so the next
        // Instance call runs Setup again.
        if (null != instance_g)
        {
            GameObject.Destroy(instance_g.gameObject);
            instance_g = null;
        }
        
        b_initialized_g = false;
        target_g = null;
    }

    /// <summary>
    ///  日常依存クラスが成立してるかどうか
    /// </summary>
    public static bool Valid { get { return b_initialized_g; } }


    /// <summary>
    /// シングルトンクラスのインスタンスを取得
    /// </summary>
    public static T Instance{
        get{
            // A service destroyed with the root (Clear of DaemonLocatorRoot) is built again.
            if( b_initialized_g == false || instance_g == null ){
                Setup(null);
            }
            // instance_g holds a strong reference, so the weak target stays alive until Clear
            // runs.
            return target_g.Target as T;
        }
    }


    /// <summary>
    /// implementationを置き換える
    /// </summary>
    /// <param name="instance">実装クラスの型</param>
    static void Setup(T instance)
    {
        if( instance_g != null ){
            Debug.LogWarning("multi call DaemonLocator::Setup");
        }

        if( instance != null ){
            instance_g = instance;
        } else {
            // Setup is only ever called with null here, so this branch always builds a new
            // GameObject.
            var go = new GameObject( typeof(T).Name );    // typename をオブジェクト名につけよう.
            instance_g = go.AddComponent<T>();
        }
        target_g = new System.WeakReference( instance_g );

        // Called before re-parenting, so the object survives scene loads.
        GameObject.DontDestroyOnLoad( instance_g );

        // セットアップキック
        if( typeof(T) != typeof(DaemonLocatorRoot) ){
            instance_g.transform.parent = DaemonLocator<DaemonLocatorRoot>.Instance.transform;
        }

        // The flag is set last, after the object is fully placed.
        b_initialized_g = true;

   }

}
