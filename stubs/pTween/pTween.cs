// Stand-in for the pTween tweening helper: coroutines that call back every frame with the interpolated value,
// last with the end value.
using System;
using System.Collections;
using UnityEngine;

public static class pTween
{
    public static IEnumerator To(float duration, Action<float> t01) { return To(duration, 0f, 1f, t01); }

    public static IEnumerator To(float duration, float from, float to, Action<float> value) { return Run(duration, from, to, value, false); }

    public static IEnumerator RealtimeTo(float duration, float from, float to, Action<float> value) { return Run(duration, from, to, value, true); }

    static IEnumerator Run(float duration, float from, float to, Action<float> value, bool realtime)
    {
        for (float t = 0f; t < duration; t += realtime ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            value(Mathf.Lerp(from, to, t / duration));
            yield return null;
        }
        value(to);
    }
}
