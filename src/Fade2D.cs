/*
 * Fades a full-screen tk2d sprite in or out through coroutines on the singleton instance,
 * optionally running a callback afterwards. The static In, Out and InOut forward to private
 * starters that launch the coroutines by name, so the coroutine method names must stay as written.
 * FadeIn leaves the sprite shown at full alpha. FadeOut ends with the sprite hidden and then waits
 * for Unity to unload unused assets.
 */
using UnityEngine;
using System.Collections;
using System;

public class Fade2D : Singleton<Fade2D>
{
    public tk2dSprite fade;

    public float interval = 0.5f;

    public static void In(System.Action action = null)
    {
        Singleton<Fade2D>.Instance.StartIn(action);
    }

    public static void Out(System.Action action = null)
    {
        Singleton<Fade2D>.Instance.StartOut(action);
    }

    public static void InOut(System.Action action = null)
    {
        Singleton<Fade2D>.Instance.StartInOut(action);
    }

    void StartIn(System.Action action)
    {
        StartCoroutine("FadeIn", action);
    }

    void StartOut(System.Action action)
    {
        StartCoroutine("FadeOut", action);
    }

    void StartInOut(System.Action action)
    {
        StartCoroutine("FadeInOut", action);
    }

    /// <summary>
    /// Dev用(失敗時のイベントで表示させる)
    /// </summary>
    public static void SetFadeOutTexture()
    {
        // Makes the sprite opaque and shows it at once, without running a coroutine.
        MyException.SetColor(Singleton<Fade2D>.Instance.fade, 1f);
        MyException.SetActive(Singleton<Fade2D>.Instance.fade, true);
    }

    /// <summary>
    /// The alpha goes from 0 to 1 over interval seconds, the sprite stays shown, and the callback
    /// runs one frame later.
    /// </summary>
    public IEnumerator FadeIn(System.Action action = null)
    {
        MyException.SetColor(fade, 0f);
        MyException.SetActive(fade, true);
        float addtime = 0f;
        // The loop runs while elapsed time is within interval. Lerp clamps its factor, so the last
        // frame's overshoot is harmless, and the exact end value is set afterwards. With interval
        // 0.5 at about 60 frames per second, this takes about 31 frames.
        while (addtime <= interval)
        {
            addtime += Time.deltaTime;
            MyException.SetColor(fade, Mathf.Lerp(0f, 1f, addtime / interval));

            yield return null;
        }
        MyException.SetColor(fade, 1f);

        // One frame passes at full alpha before the callback runs.
        yield return null;

        if (action != null) action();

        yield return null;
    }

    public IEnumerator FadeOut(System.Action action = null)
    {
        MyException.SetColor(fade, 1f);
        MyException.SetActive(fade, true);
        float addtime = 0f;
        while (addtime <= interval)
        {
            addtime += Time.deltaTime;
            MyException.SetColor(fade, Mathf.Lerp(1f, 0f, addtime / interval));

            yield return null;
        }
        MyException.SetColor(fade, 0f);
        // The sprite ends hidden, so it no longer covers the screen.
        MyException.SetActive(fade, false);

        yield return null;

        // The callback runs one frame after the sprite is hidden.
        if (action != null) action();

        // Yielding on the unload operation means anyone waiting on this coroutine resumes only
        // after it finishes.
        yield return Resources.UnloadUnusedAssets();
    }

    IEnumerator FadeInOut(System.Action action = null)
    {
        // Yielding on the started coroutine waits for FadeIn to finish, including its callback,
        // before fading back out. The out half gets no callback.
        yield return StartCoroutine("FadeIn", action);

        yield return StartCoroutine("FadeOut", null);
    }
}
