/*
 * Drives a black tk2dSprite overlay that fades the screen, using coroutines that move its alpha
 * between 0 and 1 by Mathf.Lerp over interval seconds of Time.deltaTime, one step per frame.
 * isFading is set while a fade runs; TransScene, Brightly and TransHalfScene clear it at the end,
 * while Darkly leaves it set after loading its scene. The public methods start these coroutines on
 * this component, and the static ones go through the singleton Instance, so a fade continues only
 * while this object exists.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FadeManager : Singleton<FadeManager> {

    /// <summary>
    /// 黒
    /// </summary>
    public tk2dSprite blackTexture;

    //フラグ
    public bool isFading {
        get;
        set;
    }

    //フェードアルファ
    private float fadeAlpha;

    //画面中央
    private Vector3 screen_center;
    private Vector3 screen_pos;

    // Use this for initialization
    public void Awake() {

        //唯一のインスタンスのみ通す
        if (this != Instance) {
            // Any second copy destroys its whole GameObject, so the overlay and the coroutines
            // belong to the one Instance.
            Destroy(this.gameObject);
            return;
        }

        //中心座標
        screen_center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);

    }

    #region メソッド

    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    /// <param name="scene"></param>
    public void LoadLevel(string scene, float interval, float arg_start_time = 0f, System.Action arg_action = null) {
        StartCoroutine(TransScene(scene, interval, arg_start_time, arg_action));
    }

    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    public static void LoadLevel(string scene) {
            Singleton<FadeManager>.Instance._LoadLevel(scene);
        }

    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    /// <param name="scene"></param>
    public void _LoadLevel(string scene) {

        // Loads immediately, with no fade.
        Application.LoadLevel(scene);
    }

    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    public void HalfLoadLevel(float interval) {
        // Despite the name, TransHalfScene loads no scene; it only fades the overlay from opaque
        // to clear.
        StartCoroutine(TransHalfScene(interval));
    }

    //手動では使わないメソッド
    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    public static void SetFadeTexture() {
        Singleton<FadeManager>.Instance._SetFadeTexture();
    }

    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    public void _SetFadeTexture() {
        MyException.SetActive(blackTexture, true);
        MyException.SetColor(blackTexture, 1f);
    }

    //手動では使わないメソッド
    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    public void GraduallyBrightly(float interval) {
        StartCoroutine(Brightly(interval));
    }

    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    public void GraduallyDarkly(string arg_scene_name, float interval) {
        StartCoroutine(Darkly(arg_scene_name, interval));
    }

    /// <summary>
    /// シーン移動のメソッド
    /// </summary>
    /// <param name="scene">シーン名</param>
    /// <param name="interval">フェードにかかる時間</param>
    /// <returns></returns>
    IEnumerator TransScene(string scene, float interval, float arg_start_time, Action arg_action) {

        MyException.SetActive(blackTexture, true);

        isFading = true;

        yield return new WaitForSeconds(arg_start_time);

        float time = 0f;

        while (time <= interval) {

            // Alpha is set before time advances, so the first frame is fully clear; e.g. with
            // interval 0.5, time 0.25 gives alpha 0.5. The last step can fall short of 1 because
            // the loop exits once time passes interval.
            fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);
            PublicMethod.SetAlpha(blackTexture, fadeAlpha);

            time += Time.deltaTime;
            yield return 0;
        }

        // The action runs at the end of the fade to black, just before the scene change.
        if (arg_action != null) {
            arg_action();
        }

        Application.LoadLevel(scene);


        // The fade back to clear runs after LoadLevel, so it needs this object and coroutine to
        // survive the scene change.
        time = 0f;

        while (time <= interval) {

            fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);

            PublicMethod.SetAlpha(blackTexture, fadeAlpha);


            time += Time.deltaTime;
            yield return 0;
        }

        PublicMethod.SetAlpha(blackTexture, 0f);
        isFading = false;

    }


    public IEnumerator Darkly(string arg_scene_name, float interval) {

        MyException.SetActive(blackTexture, true);

        isFading = true;

        MyException.SetColor(blackTexture, 0f);

        yield return null;

        float time = 0f;

        while (time <= interval) {

            // Here time advances before the alpha is set, so the first step is already above 0,
            // and the explicit 1 after the loop ensures a fully opaque screen.
            time += Time.deltaTime;

            fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);

            MyException.SetColor(blackTexture, fadeAlpha);

            yield return 0;

        }

        MyException.SetColor(blackTexture, 1f);

        // Unused assets are unloaded while the screen is black, and the scene loads only after
        // that finishes.
        yield return Resources.UnloadUnusedAssets();

        Application.LoadLevel(arg_scene_name);

    }

    public IEnumerator Brightly(float interval) {

        isFading = true;

        MyException.SetActive(blackTexture, true);
        MyException.SetColor(blackTexture, 1f);

        yield return null;

        float time = 0f;

        while (time <= interval) {

            time += Time.deltaTime;

            fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);

            MyException.SetColor(blackTexture, fadeAlpha);


            yield return 0;

        }

        MyException.SetColor(blackTexture, 0f);

        isFading = false;

        // The sprite is deactivated once clear, so it must be reactivated before the next fade.
        // Darkly, TransScene, TransHalfScene and _SetFadeTexture do this.
        blackTexture.gameObject.SetActive(false);

        yield return null;

    }

    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    public static void SetHalfTexture(bool active) {
        Singleton<FadeManager>.Instance._SetHalfTexture(active);
    }

    /// <summary>
    /// フェード処理用のメソッド
    /// </summary>
    private void _SetHalfTexture(bool active) {

        MyException.SetActive(blackTexture, active);
        // Active shows the overlay at half alpha 0.5; inactive hides it and sets alpha 0.
        MyException.SetColor(blackTexture, active ? 0.5f : 0f);
    }

    IEnumerator TransHalfScene(float interval) {

        MyException.SetActive(blackTexture, true);

        isFading = true;

        float time = 0f;
        fadeAlpha = 1f;

        while (time <= interval) {

            fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);

            PublicMethod.SetAlpha(blackTexture, fadeAlpha);

            time += Time.deltaTime;
            yield return 0;

        }

        // Sets alpha to exactly 0, since the last loop step may leave a small remainder.
        PublicMethod.SetAlpha(blackTexture, 0f);

        isFading = false;

    }

    #endregion

}
