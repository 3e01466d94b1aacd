/*
 * App-wide constants: the platform fixed to Android, the debug flag taken from Debug.isDebugBuild,
 * GUI depth ordering, scene names, target frame rate and reference screen sizes.
 */
using UnityEngine;

// --
// AppWrapperと付随するクラスの定数類を集約.
// 開発のメインライン.
// --


// 配置用共通定数クラス localを参照しない
public static class Const
{
    public static bool DEBUG_API { get; set; }
    
    // プラットフォーム種類
    //       追加の場合　サーバーAPIに　$WEB $IOS $ANDROID説明してね。
    public enum Platform{
        Android,
        iOS,  
        WebGL,
        WebPlayer,
    }

    public static string PlatformString{
        get{
            return "Android";
        }
    }

    public static int PlatformValue{
        get{
            return  (int)Platform.Android;
        }
    }

    public static bool IsDebugBuild{
        get{
            return Debug.isDebugBuild;
        }
    }

    /// <summary>
    /// Used as GUI.depth values, where lower values draw on top. Dialog therefore covers FadeMask,
    /// and DebugDisplayRevision, at -151, sits just in front of the fade mask.
    /// </summary>
    public enum GUIDepth{
        Dialog      = -200,
        FadeMask    = -150,
        DebugDisplayRevision = -151,
        High =  -100,
        Normal = 0,
        Low  = 100,
    }

    public class Scene{
        public const string LOGIN               = "login";   // Scene名は必ずここに総合的に管理しなければならない
        public const string MAIN                = "main";
    }


    /// <summary>
    /// Applied as Application.targetFrameRate by InitUnitySetting.
    /// </summary>
    public const int DEFAULT_FPS = 30;
    /// <summary>
    /// The divisors in InitGUIScale: a screen of exactly 960×542 gets a GUI scale of 1.
    /// </summary>
    public const int SCREEN_GUI_DEFAULT_W = 960;
    public const int SCREEN_GUI_DEFAULT_H = 542;
    public const int SCREEN_DEFAULT_W = 1360;
    public const int SCREEN_DEFAULT_H = 768;
    public const int SCREEN_TITLE_W     = 1280;
    public const int SCREEN_TITLE_H     =  720;
}
