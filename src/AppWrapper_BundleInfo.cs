/*
 * Returns the application version string from Unity's Application.version.
 */
using UnityEngine;

public static partial class AppWrapper {
	public static string GetBundleVersion()
	{
		return Application.version;
	}
}
