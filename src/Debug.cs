/*
 * Wraps UnityEngine.Debug so that logging and line drawing happen only when Unity reports a debug
 * build. Every log overload goes through SliceLog, which sends a message of 14336 characters or
 * more to the console in numbered chunks. The Assert overloads log their message through LogError,
 * which is gated by the debug flag, but they call Debug.Break whenever the condition is false,
 * whatever the build. WriteLine formats its arguments and then hands the result to Log.
 */
using UnityEngine;
using System;


public static class Debug
{

    /// <summary>
    /// Read once when the type is initialised, so every gated method checks this cached value and
    /// not Unity on each call.
    /// </summary>
    static public readonly bool isDebugBuild = UnityEngine.Debug.isDebugBuild;

    /// <summary>
	/// 有効判定
	/// </summary>
	/// <returns></returns>
	static private bool IsEnable() {
        return isDebugBuild;
    }

    /// <summary>
    /// Debug.Log ( Debug有効の時 )
    /// </summary>
    /// <param name="message"></param>
    static public void Log(object message) {

        if (IsEnable()) {
            SliceLog(UnityEngine.Debug.Log, message);
        }
    }
    /// <summary>
    /// Debug.Log ( Debug有効の時 )
    /// </summary>
    /// <param name="message"></param>
    static public void Log(object message, UnityEngine.Object context) {

        if (IsEnable()) {
            SliceLog(UnityEngine.Debug.Log, message, context);
        }
    }
    /// <summary>
    /// Debug.LogError ( Debug有効の時 )
    /// </summary>
    /// <param name="message"></param>
    static public void LogError(object message) {

        if (IsEnable()) {
            SliceLog(UnityEngine.Debug.LogError, message);
        }
    }
    /// <summary>
    /// Debug.LogError ( Debug有効の時　)
    /// </summary>
    /// <param name="message"></param>
    static public void LogError(object message, UnityEngine.Object context) {

        if (IsEnable()) {
            SliceLog(UnityEngine.Debug.LogError, message, context);
        }
    }
    /// <summary>
    /// Debug.LogWarning ( Debug有効の時 )
    /// </summary>
    /// <param name="message"></param>
    static public void LogWarning(object message) {

        if (IsEnable()) {
            SliceLog(UnityEngine.Debug.LogWarning, message);
        }
    }
    /// <summary>
    /// Debug.LogWarning ( Debug有効の時 )
    /// </summary>
    /// <param name="message"></param>
    static public void LogWarning(object message, UnityEngine.Object context) {

        if (IsEnable()) {
            SliceLog(UnityEngine.Debug.LogWarning, message, context);
        }
    }
    
    /// <summary>
    /// Debug.Assert ( Debug有効の時 )
    /// </summary>
    /// <param name="condition"></param>
    static public void Assert(bool condition) {
        // With no message, the logged text is the condition's string form, which here is always
        // "False".
        if (!condition) {
            LogError(condition.ToString());
            UnityEngine.Debug.Break();
        }
    }
    /// <summary>
    /// Debug.Assert ( Debug有効の時 )
    /// </summary>
    /// <param name="condition"></param>
    static public void Assert(bool condition, UnityEngine.Object context) {
        if (!condition) {
            LogError(condition.ToString(), context);
            UnityEngine.Debug.Break();
        }
    }

    /// <summary>
    /// Debug.Assert ( Debug有効の時 )
    /// </summary>
    /// <param name="condition"></param>
    /// <param name="message"></param>
    static public void Assert(bool condition, object message) {
        if (!condition) {
            LogError(message);
            UnityEngine.Debug.Break();
        }
    }
    /// <summary>
    /// Debug.Assert ( Debug有効の時 )
    /// </summary>
    /// <param name="condition"></param>
    /// <param name="message"></param>
    static public void Assert(bool condition, object message, UnityEngine.Object context) {
        if (!condition) {
            LogError(message, context);
            UnityEngine.Debug.Break();
        }
    }

    /// <summary>
    /// コンソールにログを表示する ( Debug有効の時 )
    /// </summary>
    /// <param name="format"></param>
    /// <param name="prm"></param>
    static public void WriteLine(string format, params object[] prm) {

        // String.Format runs before Log checks the debug flag, so the formatting cost, and any
        // format exception, happen even when nothing is printed.
        Log(String.Format(format, prm)); 
    }

    /// <summary>
    /// Debug.Break
    /// </summary>
    static public void Break() {

        UnityEngine.Debug.Break();
    }

    /// <summary>
    /// Debug.DrawLine
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    static public void DrawLine(Vector3 start, Vector3 end, Color color) {

        if (IsEnable()) {
            UnityEngine.Debug.DrawLine(start, end, color);
        }
    }

    // エディタが Log 出力できる文字列制限があるためスライスして Log を表示する 
    // レンダリング スレッドエラーを回避するに分割数は本来64が良い
    private const int maxlength_g = 1024 * 14;   // 分割最大数
    /// <summary>
    /// The slice threshold above is 1024 * 14 = 14336 characters, and each chunk carries this
    /// prefix with its zero-based index, for example "Sliced(0)".
    /// </summary>
    private const string sliceMessage_g = "Sliced({0})"; // スライス Log プレフィックス

    /// <summary>
    /// スライスログ
    /// </summary>
    /// <param name="log">ログ処理</param>
    /// <param name="message">メッセージ</param>
    /// <param name="context">コンテキスト(nullable)</param>
    static private void SliceLog(Action<object, UnityEngine.Object> log, object message, UnityEngine.Object context = null) {

        // スライスする      
        var sliceMin = 0;
        // A null message is logged as "Null".
        var convertMessage = (message ?? "Null").ToString();
        // Slicing turns on only at 14336 characters or more, so shorter text is logged once
        // without changes. A message of exactly 14336 characters still gets a single chunk with
        // the "Sliced(0)" prefix.
        var bEnableSliceLog = convertMessage.Length >= maxlength_g;
        var sliceCount = 0;

        // An empty message has length 0, so this loop never runs and nothing is logged. For 30000
        // characters the loop starts at 0, 14336 and 28672, giving three logs, the last holding
        // 30000 - 28672 = 1328 characters.
        while (sliceMin < convertMessage.Length) {
            // メッセージの準備
            string sliceMessage;
            int length;
            if (bEnableSliceLog) {

                // The color tags are Unity console rich text, which shows the chunk index in green
                // ahead of the chunk's text.
                sliceMessage = "<color=green>" + String.Format(sliceMessage_g, sliceCount++) + "</color>";
                length = maxlength_g;
                // メッセージセット
                sliceMessage += convertMessage.Substring(sliceMin, (convertMessage.Length - sliceMin) < length ? convertMessage.Length- sliceMin : length);
            }
            else {
                // メッセージをセット
                sliceMessage = convertMessage;
                length = maxlength_g;
            }

            // ログ出力
            log(sliceMessage, context);

            // 出力処理を初期化
            sliceMin += maxlength_g;
		}
    }

}
