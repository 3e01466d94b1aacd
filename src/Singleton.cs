/*
 * Holds one lazily created instance per plain class T. Instance creates it with new T() on first
 * access. set installs a given object, or a new one, and warns if one already exists. clear drops
 * it, so the next access creates a fresh one. Registration is reported to
 * SingletonClassCollection.
 */
using System;
using UnityEngine;

public static class Singleton<T> where T : class, new()
{
    static T implementation_ = null;

    static System.WeakReference refTarget_ = null;

    #region service.
    /// <summary>
    /// 実装クラスを登録する
    /// 未登録の場合 null を指定すると　new　して使用を開始する.
    /// </summary>
    /// <param name="instance">実装クラスの型</param>
    public static void set(T instance)
    {
        if (implementation_ != null)
        {
            Debug.LogWarning("multi call ServiceLocator::set");
        }

        if (instance != null) implementation_ = instance;
        else implementation_ = new T();

        // The weak reference points at the same object that implementation_ keeps alive, so Target
        // stays valid until clear.
        refTarget_ = new System.WeakReference(implementation_);

        // 登録した subsystemのファイナライザ実行時に解放しないと if (application != null) で行った コンストラクトの保証ができない
        SingletonClassCollection.regist(typeof(T));
    }

    /// <summary>
    /// シングルトンクラスの登録を解除
    /// 次回アクセス時には New で生成するようになる
    /// </summary>
    public static void clear()
    {
        if (implementation_ != null)
        {
            // Unregisters only when something was registered, matching the regist call in set.
            SingletonClassCollection.unregist(typeof(T));
        }

        implementation_ = null;
        refTarget_ = null;
    }

    /// <summary>
    /// 登録確認
    /// application と location が使用可能な状態かをチェック。
    /// </summary>
    /// <returns>boolean</returns>
    public static bool Valid
    {
        // True after set or after the first Instance access; false after clear.
        get { return (implementation_ != null); }
    }

    /// <summary>
    /// シングルトンクラスの実体へのアクセッサ
    /// </summary>
    public static T Instance
    {
        get
        {
            // clear nulls both fields, so the first access after clear always creates a new
            // instance.
            if (refTarget_ == null && implementation_ == null)
            {
                set(null);
            }

            return refTarget_ != null ? (refTarget_.Target as T) : null;
        }
    }

    #endregion service.
}
