/*
 * Every method here has an empty body, so the registration, release, dump and constraint calls
 * made by Singleton have no effect.
 */
using System;
using UnityEngine;

// シングルトン情報を整理

public static class SingletonClassCollection
{
    #region service.

    public static void release()
    {
    }

    public static void regist(Type type)
    {
    }

    public static void unregist(Type type)
    {
    }

    /// <summary>
    /// 登録情報をダンプ
    /// </summary>
    public static void dump()
    {
    }

    public static void registConstraintType(Type type)
    {
    }
    #endregion service
}
