// Stand-in for the NGUI asset's widgets, layout and buttons: UIWidget, UILabel, UISprite, UITexture,
// UIGrid, UITable, UIPanel, UIRoot, UISlider, UIButton with EventDelegate, NGUITools and
// NGUIText.ParseColor. Widgets hold their state for the host to read; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    [SerializeField] int m_height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public virtual int height
    {
        get { return m_height; }
        set { m_height = value; }
    }

    /// <summary>Snaps the widget to whole pixels at scale 1.</summary>
    public virtual void MakePixelPerfect()
    {
        var position = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(position.x), (float)Math.Round(position.y), position.z);
        transform.localScale = Vector3.one;
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;

    /// <summary>The label grows to its lines of text.</summary>
    public override int height
    {
        get { return (text ?? "").Split('\n').Length * fontSize; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public float fillAmount = 1;

    /// <summary>Takes the texture's own size.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture == null) return;
        width = mainTexture.width;
        height = mainTexture.height;
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 100;
    public float cellHeight = 100;

    /// <summary>Lays the active children out one cell apart, in child order.</summary>
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * index, 0, child.localPosition.z)
                : new Vector3(0, -cellHeight * index, child.localPosition.z);
            index++;
        }
    }
}

public class UITable : UIGrid
{
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }
}

public class UIPanel : MonoBehaviour
{
    public int depth;
}

public class UIRoot : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
    public float value;
}

/// <summary>A call kept as a target script and a method name, so a clone calls its own copy.</summary>
[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] Action callback;

    public EventDelegate(Action call)
    {
        target = call.Target as MonoBehaviour;
        methodName = call.Method.Name;
        if (target == null) callback = call;
    }

    public void Execute()
    {
        if (callback != null) callback();
        else if (target) EngineLoop.Call(target, methodName);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var each in list.ToArray()) each.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (; trans != null; trans = trans.parent)
        {
            var found = trans.GetComponent<T>();
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>Widgets here keep no cached panel, so a new parent needs nothing rebuilt.</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        UnityEngine.Object.Destroy(obj);
    }
}

public static class NGUIText
{
    /// <summary>"RRGGBB" to an opaque colour.</summary>
    public static Color ParseColor(string text)
    {
        int rgb = Convert.ToInt32(text.Substring(0, 6), 16);
        return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
    }
}
