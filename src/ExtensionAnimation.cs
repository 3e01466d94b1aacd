/*
 * Animation helpers: one restarts a clip from its start, and the other reports the name of a clip
 * that is currently playing.
 */
using UnityEngine;

public static class ExtensionAnimation {

    /// <summary>
    /// 拡張アニメーションクラス
    /// </summary>
    /// <param name="anim_name">再生アニメーション名</param>
    /// <returns>Playメソッドの結果</returns>
    static public bool PlayHead(this Animation anim, string anim_name) {

        // リセットして再生
        anim.Stop();
        // Stop halts and rewinds every state before Play, so the clip starts from its head.
        return anim.Play(anim_name);
    }

    /// <summary>
    /// 現在再生中のクリップ名を取得する。
    /// 個数がないときは空文字を返す
    /// </summary>
    static public string GetCurrentPlayingAnimationClip(this Animation animation) {

        // Returns the first playing state in enumeration order, or an empty string when none is
        // playing.
        foreach (AnimationState state in animation) {
            if (animation.IsPlaying(state.name)) {
                return state.name;
            }
        }

        return string.Empty;
    }

}
