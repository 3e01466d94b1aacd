/*
 * Declares an attribute that takes a type argument and stores nothing.
 */
using System;

using GoogleMobileAds.Api;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute {
	public MonoPInvokeCallbackAttribute(Type type){
	}
}
