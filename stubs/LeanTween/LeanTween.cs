// Stand-in for the LeanTween tween library: linear float and UI alpha tweens, advanced once a frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal float from;
    internal float to;
    internal float time;
    internal float elapsed;
    internal bool ignoreTimeScale;
    internal GameObject owner;
    internal Action<float> onUpdate;

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }

    // Advances one frame; true when the tween is over (reached `to`, or its object was destroyed).
    internal bool Step()
    {
        if (owner is object && owner == null)
        {
            return true;
        }
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        bool done = elapsed >= time;
        float value = done ? to : from + (to - from) * (elapsed / time);
        if (onUpdate != null)
        {
            onUpdate(value);
        }
        return done;
    }
}

public static class LeanTween
{
    private static LeanTweenRunner runner;

    public static LTDescr value(float from, float to, float time)
    {
        return Add(null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        Graphic[] graphics = rectTransform.GetComponents<Graphic>();
        float[] starts = new float[graphics.Length];
        for (int i = 0; i < graphics.Length; i++)
        {
            starts[i] = graphics[i].color.a;
        }
        return value(rectTransform.gameObject, progress =>
        {
            for (int i = 0; i < graphics.Length; i++)
            {
                Color color = graphics[i].color;
                color.a = progress >= 1f ? to : starts[i] + (to - starts[i]) * progress;
                graphics[i].color = color;
            }
        }, 0f, 1f, time);
    }

    private static LTDescr Add(GameObject owner, float from, float to, float time)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            go.hideFlags = HideFlags.HideInHierarchy;
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        LTDescr tween = new LTDescr { from = from, to = to, time = time, owner = owner };
        runner.tweens.Add(tween);
        return tween;
    }
}

internal class LeanTweenRunner : MonoBehaviour
{
    /// <summary>
    /// Tweens go into a list that grows without limit here, unlike LeanTween, whose fixed pool,
    /// sized by LeanTween.init, reports an error when every slot is in use.
    /// </summary>
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.Step())
            {
                tweens.Remove(tween);
            }
        }
    }
}
