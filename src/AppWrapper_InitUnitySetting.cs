/*
 * Resets the time scale to normal speed and caps the target frame rate at Const.DEFAULT_FPS, which
 * is 30.
 */
using UnityEngine;


// --
// AppWrapperと付随するクラスの使用頻度が高い設定をまとめたもの.
// Unityの標準設定だと使いづらいものとかを上書く.
// --
public static partial class AppWrapper{
	public static void InitUnitySetting(){
		// https://docs.unity3d.com/ScriptReference/Time-timeScale.html
		// 0～1 値を作ること。デフォルトは１.
		//AppWrapper 終了時に戻してほしい値
		Time.timeScale = 1;
		Application.targetFrameRate = Const.DEFAULT_FPS;
	}

}
