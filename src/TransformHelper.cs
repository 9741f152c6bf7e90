/*
 * Searches a transform's hierarchy depth-first for a named descendant, optionally returning a
 * component of type T on it.
 */
using UnityEngine;

public static class TransformHelper
{
    public static Transform FindChild(Transform t, string childName)
    {
        // Find checks this transform's direct children first; only when that fails does the loop
        // recurse into each child in order.
        Transform ret = t.Find(childName);
        if (ret != null)
            return ret;

        for (int i = 0; i < t.childCount; ++i)
        {
            ret = FindChild(t.GetChild(i), childName);
            if (ret != null)
                return ret;
        }

        return null;
    }

    public static T FindChild<T>(Transform trans, string childName) where T : Component
    {
        Transform child = FindChild(trans, childName);
        if (child != null)
        {
            return child.GetComponent<T>();
        }

        return default(T);
    }
}
