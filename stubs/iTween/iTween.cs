// Stand-in for iTween (the tweening asset): Hash and MoveTo, moving over scaled time with the
// easeInOutQuad curve; a new MoveTo on an object replaces the one running.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 from, to;
    private float duration, elapsed;
    private bool running;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (var i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = (Vector3)args["position"];
        tween.duration = Convert.ToSingle(args["time"]);
        tween.elapsed = 0f;
        tween.running = true;
    }

    private void Update()
    {
        if (!running) return;
        elapsed += Time.deltaTime;
        var t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        t = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        transform.position = Vector3.Lerp(from, to, t);
        running = t < 1f;
    }
}
