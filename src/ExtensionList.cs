/*
 * Lets a List be used as an array-like queue. Reads outside the range return default(T) instead of
 * throwing, and Extract and Shift remove an item only when its index exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ExtensionList
{
	public static T GetValue<T>(this List<T> list, int index) {
		T value = default(T);
		if (0 <= index && index < list.Count) {
			value = list[index];
		}
		return value;
	}
	public static T First<T>(this List<T> list) {
		return list.GetValue<T>(0);
	}
	public static T Extract<T>(this List<T> list, int index) {
		T value = list.GetValue<T>(index);
		if (0 <= index && index < list.Count) {
			list.RemoveAt(index);
		}
		return value;
	}
	public static void Unshift<T>(this List<T> list, T obj) {
		list.Insert(0, obj);
	}
	/// <summary>
	/// On an empty list Shift returns default(T) and leaves the list unchanged.
	/// </summary>
	public static T Shift<T>(this List<T> list) {
		return list.Extract<T>(0);
	}
}
