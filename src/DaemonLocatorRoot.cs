/*
 * Empty component whose GameObject is the common parent of every DaemonLocator service object.
 */
using UnityEngine;

// ---
// シングルトンアクセサのルートクラス.
// ↓とは別な物です.
// Treasure/Control/System_Pref/Scripts/DaemonLocatorRoot.cs
// ---
public class DaemonLocatorRoot : MonoBehaviour
{
    private void Start()
    {
    }
}
