// Stand-in for NGUI (the UI kit the menus are built with): UILabel, UISlider, UIGrid,
// UICenterOnChild and TweenAlpha, with the members the scripts call.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    private float current;
    public float value { get => current; set => current = Mathf.Clamp01(value); }
}

/// <summary>Lays its active children out one cell apart, top to bottom, skipping hidden ones.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    public void Reposition()
    {
        var row = 0;
        foreach (var child in transform.children)
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(0f, -cellHeight * row++, 0f);
    }
}

/// <summary>Keeps the chosen child centred by moving the grid under it.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;

    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        transform.localPosition = -target.localPosition;
    }
}

/// <summary>Moves the object's alpha over real time, as NGUI tweens ignore the time scale.</summary>
public class TweenAlpha : MonoBehaviour
{
    public float value = 1f;
    private float from, to, duration, startTime;
    private bool running;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = tween.value;
        tween.to = alpha;
        tween.duration = duration;
        tween.startTime = Time.realtimeSinceStartup;
        tween.running = duration > 0f;
        if (!tween.running) tween.value = alpha;
        return tween;
    }

    private void Update()
    {
        if (!running) return;
        var t = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / duration);
        value = Mathf.Lerp(from, to, t);
        running = t < 1f;
    }
}
