/*
 * In the editor, _Quit pauses play mode with Debug.Break, because Application.Quit is ignored
 * there. SetBackKeyEnable has an empty body.
 */
using UnityEngine;


// --
// AppWrapperのunity版
// --
public static partial class AppWrapper {
	public static void SetBackKeyEnable( bool flg ){
	}

	public static void _Quit(){
		if(Application.isEditor) {
		   Debug.Break();
		}else{
			UnityEngine.Application.Quit();
		}
	}

	public static bool IsDebugBuild()
	{
		return Const.IsDebugBuild;
	}
}
