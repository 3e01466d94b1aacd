/*
 * Test helper: collects what is logged through UnityEngine's Debug while it is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class LogCapture : IDisposable
{
    /// <summary>
    /// Each entry pairs the log type with the message text only; the stack trace passed to OnLog is
    /// not kept, and entries stay in arrival order.
    /// </summary>
    public readonly List<KeyValuePair<LogType, string>> logs_ = new List<KeyValuePair<LogType, string>>();

    public LogCapture()
    {
        // Capture starts here, so only messages logged after construction and before Dispose are
        // recorded.
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        logs_.Add(new KeyValuePair<LogType, string>(type, condition));
    }

    /// <summary>
    /// Counts the entries of one log type by scanning the whole list.
    /// </summary>
    public int Count(LogType type)
    {
        return logs_.FindAll(l => l.Key == type).Count;
    }
}
