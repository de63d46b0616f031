using UnityEngine;

/// <summary>
/// Helpers for the panels under the scene's "UI Root" object.
/// </summary>
public class GameUITools2
{
    public static Transform uiRoot
    {
        get
        {
            GameObject root = GameObject.Find("/UI Root");
            return root == null ? null : root.transform;
        }
    }

    public static UIPanel ui
    {
        get { return uiRoot.GetComponent<UIPanel>(); }
    }

    // The UI is as large as the screen.
    public static float uiWidth
    {
        get { return Screen.width; }
    }

    public static float uiHeight
    {
        get { return Screen.height; }
    }

    /// <summary>
    /// The object at the '/' path name below go, or null.
    /// </summary>
    public static GameObject FindByName(GameObject go, string fullName, string name)
    {
        Transform t = go.transform.Find(name);
        return t == null ? null : t.gameObject;
    }

    public static void AddChild(GameObject parent, GameObject child)
    {
        child.transform.parent = parent.transform;
    }

    /// <summary>
    /// Gives go's panel a depth above every other panel under parent.
    /// </summary>
    public static void ToTop(GameObject parent, GameObject go, bool flag)
    {
        UIPanel panel = go.GetComponent<UIPanel>();
        int depth = panel.depth;
        foreach (UIPanel other in parent.GetComponentsInChildren<UIPanel>())
        {
            if (other != panel && other.depth >= depth)
                depth = other.depth + 1;
        }
        panel.depth = depth;
    }

    public static T Creat<T>() where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        AddChild(uiRoot.gameObject, go);
        return go.AddComponent<T>();
    }

    public static UITexture CreatRect(int width, int height, Color color, float alpha)
    {
        UITexture rect = Creat<UITexture>();
        rect.width = width;
        rect.height = height;
        color.a = alpha;
        rect.color = color;
        return rect;
    }
}
