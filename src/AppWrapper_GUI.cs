/*
 * Computes GUI scale factors as the screen size divided by the reference GUI size. They are
 * recomputed whenever the screen size changes. SetupGUIMatrix installs the scale matrix and
 * returns the previous one, which must be passed back to ResumeGUIMatrix after drawing.
 */
using UnityEngine;
// --
// AppWrapperと付随するクラスの解像度関連のクラス
// アスペクト比固定及び解像度切り替えで使用する.
// --
public static partial class AppWrapper {
	// GUIの拡大縮小
	public static float GUIScaleW{ get; private set; }
	public static float GUIScaleH{ get; private set; }

	public static float GUISetupWidth{ get; private set; }
	public static float GUISetupHeight{ get; private set; }

	public static Matrix4x4 SetupGUIMatrix()
	{
		// 画面の高さが後から変更された場合の対応
		if( GUISetupWidth != Screen.width || GUISetupHeight != Screen.height ){
			// Catches screen-size changes after start-up, such as a rotation or a resolution
			// switch.
			InitGUIScale();
		}
		var mtx = Matrix4x4.Scale( new Vector3(GUIScaleW, GUIScaleH, 1));
		// The caller must keep this matrix and restore it, or the scaling would carry over into
		// later GUI drawing.
		var bkmtx = GUI.matrix;
		GUI.matrix = mtx;
		return bkmtx;
	}

	public static void ResumeGUIMatrix(Matrix4x4 bkmtx)
	{
		GUI.matrix = bkmtx;
	}

	// 解像度に依存しない GUIScale 設定
	private static void InitGUIScale()
	{
		if( GUISetupWidth != Screen.width) {
			// Width and height scale separately, so the aspect ratio is not kept. For example,
			// 1920×1084 gives 2.0 and 2.0, while 1280×720 gives about 1.333 and 1.328.
			GUIScaleW = Screen.width / (float)Const.SCREEN_GUI_DEFAULT_W;
			GUISetupWidth = Screen.width;
		}
		if( GUISetupHeight != Screen.height) {
			GUIScaleH = Screen.height / (float)Const.SCREEN_GUI_DEFAULT_H;
			GUISetupHeight = Screen.height;
		}
	}
}
