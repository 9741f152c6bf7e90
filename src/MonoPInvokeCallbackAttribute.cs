/*
 * Marker attribute whose constructor takes a Type and discards it, so only its presence on a
 * member matters.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}
