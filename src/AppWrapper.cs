/*
 * One-time application set-up, guarded by bInit_g: service init (an empty body), GUI scale
 * factors, then Unity time and frame-rate settings. Quit re-enables the back key, then exits only
 * in non-debug builds.
 */
using UnityEngine;

public static partial class AppWrapper
{
    private static bool bInit_g = false;

    /// <summary>
    /// App 初期化.
    /// </summary>
    public static void Init()
    {
        if (!bInit_g)
        {
            // サービス初期化
            InitService();
            InitGUIScale();
            // 使用頻度が高い設定の上書き
            InitUnitySetting();

            bInit_g = true;
        }
    }

    // ---
    private static void InitService()
    {
    }

    public static void Quit()
    {
        SetBackKeyEnable(true);     // anyway

        if (!IsDebugBuild())
        {
            _Quit();
        }
    }
}
