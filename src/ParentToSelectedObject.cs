using UnityEngine;

public static class ParentToSelectedObject
{
    /// <summary>
    /// Puts child under the object with the tag, where one exists, so managers group in the hierarchy.
    /// </summary>
    public static void ParentToObjectWithTag(Transform child, string tag)
    {
        GameObject parent = GameObject.FindGameObjectWithTag(tag);

        if (parent != null)
            child.SetParent(parent.transform);
    }
}
