/*
 * Static helpers for scene objects: name lookups over a GameObject's subtree or over the whole
 * scene, clearing all children, reparenting, and swapping the main texture on renderers' own
 * material copies.
 */
using UnityEngine;

/// <summary>
/// 场景物体工具
/// </summary>
public static class MonoTools
{
    /// <summary>
    /// 按名字查找激活的子物体（任意层级）
    /// </summary>
    public static GameObject FindGoByParent(GameObject parent, string name)
    {
        return FindChild(parent, name, false);
    }

    /// <summary>
    /// 按名字查找子物体，包括隐藏的
    /// </summary>
    public static GameObject FindHideGoByParent(GameObject parent, string name)
    {
        return FindChild(parent, name, true);
    }

    /// <summary>
    /// 按名字查找场景中的物体
    /// </summary>
    public static GameObject FindGoByRoot(string name)
    {
        return GameObject.Find(name);
    }

    /// <summary>
    /// 删除所有子物体
    /// </summary>
    public static void DestroyGoAllChild(Transform parent)
    {
        // Counting down keeps the remaining indices valid as each detach shrinks the child list.
        // Detaching empties childCount at once, while Destroy itself takes effect only at frame
        // end.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// 设置父物体
    /// </summary>
    public static void SetGoParent(GameObject go, GameObject parent)
    {
        // Passing false keeps the local position, rotation and scale, so go takes on the parent's
        // transform.
        go.transform.SetParent(parent.transform, false);
    }

    /// <summary>
    /// 设置道路所有渲染器的纹理
    /// </summary>
    public static void SetRoadTexture(GameObject road, Texture texture)
    {
        // Inactive renderers are included. Reading material gives each renderer its own copy, so
        // other objects sharing that material keep their texture.
        foreach (Renderer renderer in road.GetComponentsInChildren<Renderer>(true))
        {
            renderer.material.mainTexture = texture;
        }
    }

    /// <summary>
    /// 设置物体材质的纹理
    /// </summary>
    public static void SetTextureByGameObject(GameObject go, Texture texture)
    {
        go.GetComponent<Renderer>().material.mainTexture = texture;
    }

    private static GameObject FindChild(GameObject parent, string name, bool includeInactive)
    {
        // GetComponentsInChildren includes parent itself, so parent can be returned. The first
        // name match in the traversal wins, and no match gives null.
        foreach (Transform child in parent.GetComponentsInChildren<Transform>(includeInactive))
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
        }
        return null;
    }
}
