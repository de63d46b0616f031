// NGUI replacement: the members of the NGUI UI library that the game's scripts call, doing that work on the engine
// stand-in's objects. Compiled into the game's assembly, as NGUI's sources are in a Unity project.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    // The object the rect is anchored to, if any.
    public Transform anchor;

    public bool isAnchored
    {
        get { return anchor != null; }
    }
}

public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
    public Color color = new Color(1, 1, 1, 1);
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
}

public class UIPanel : UIRect
{
    public int depth;
}

public class UIButton : MonoBehaviour
{
}

// Reached by the OnClick message that a click sends to the object.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        return NGUITools.AddMissingComponent<UIEventListener>(go);
    }
}

public static class NGUITools
{
    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    // A collider as large as the biggest widget under the object, so that clicks on it are caught.
    public static void AddWidgetCollider(GameObject go)
    {
        BoxCollider box = AddMissingComponent<BoxCollider>(go);
        Vector3 size = Vector3.zero;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
            size = new Vector3(Mathf.Max(size.x, w.width), Mathf.Max(size.y, w.height), 0f);
        box.size = size;
    }
}

public static class NGUIMath
{
    public static void MoveRect(UIRect rect, float x, float y)
    {
        rect.transform.localPosition = rect.transform.localPosition + new Vector3(x, y, 0f);
    }
}

// Advances its factor in Update over duration seconds and disables itself when done.
public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public float duration = 1f;
    private float mFactor;

    void Update()
    {
        mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (mFactor >= 1f)
        {
            mFactor = 1f;
            Sample(1f, true);
            enabled = false;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.AddMissingComponent<T>(go);
        comp.mFactor = 0f;
        comp.duration = duration;
        comp.enabled = true;
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
