/*
 * Game settings store that inherits all caching and persistence from PlayerPrefsWrapper,
 * unchanged.
 */
using UnityEngine;

// PlayerPrefs のラッパーを使っている。

public class GameSetting : PlayerPrefsWrapper {
	public GameSetting(){
	}
}
