/*
 * Logs every Hashtable entry as a key:value debug line.
 */
using UnityEngine;
using System.Collections;

public static class ExtensionHashtable
{
	public static void Dump(this Hashtable hashtable) {
		foreach (DictionaryEntry keyval in hashtable) {
			Debug.Log(keyval.Key+":"+keyval.Value);
		}
	}
}
