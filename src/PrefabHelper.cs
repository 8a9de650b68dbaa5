using UnityEngine;

/// <summary>
/// Makes copies of a prefab or of a template object in the scene (list items and the like).
/// </summary>
public static class PrefabHelper
{
    /// <summary>
    /// A copy at the root of the scene, placed as the original.
    /// </summary>
    public static GameObject InstantiatePrefab(GameObject prefab)
    {
        return (GameObject)Object.Instantiate(prefab);
    }

    /// <summary>
    /// A copy under parent, with the original's local position, rotation and scale and the parent's
    /// layer; it is active when the original is (list templates are shown while they are copied).
    /// </summary>
    public static GameObject InstantiatePrefab(GameObject prefab, GameObject parent)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            Transform source = prefab.transform;
            t.parent = parent.transform;
            t.localPosition = source.localPosition;
            t.localRotation = source.localRotation;
            t.localScale = source.localScale;
            SetLayer(go, parent.layer);
        }
        return go;
    }

    /// <summary>
    /// As InstantiatePrefab(prefab, parent), then shows or hides the copy (for hidden templates).
    /// </summary>
    public static GameObject InstantiatePrefab(GameObject prefab, GameObject parent, bool active)
    {
        GameObject go = InstantiatePrefab(prefab, parent);
        go.SetActive(active);
        return go;
    }

    private static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }
}
