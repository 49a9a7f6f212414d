/*
 * Title scene. Awake covers the screen with an opaque fade, stores a hash in PlayerPrefs on first
 * run and sends the daily login count. Start shows an ad, waits for the stage data download,
 * starts the title music and fades the cover out. The start button calls OnStart, which fades back
 * to black. It loads the prologue the first time and the stage select after that.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Title : MonoBehaviour {

    public enum DebugMode
    {
        デバッグモード,
        公開モード
    }

    [Flags]
    public enum OpeningFlag
    {
        Start = 1, End = 2
    }

    [SerializeField]
    private DebugMode 開発モード;

    OpeningFlag op_flag;
    public ActAd actad;
    public string ステージダウンロードURL;     // レベルデータをダウンロードするURL
    [SerializeField]
    private UIButton[] button;
    public tk2dSprite fade;
    bool tap;
    string op;

    AudioObject opening_sound;

    Transform logo_transform;

    void Awake()
    {
        MyException.SetColor(fade, 1f);
        MyException.SetActive(fade, true);
        if (!PlayerPrefs.HasKey("hash"))
        {
            string hash = string.Empty;
            if(開発モード == DebugMode.公開モード)
            {
                // Range with int arguments excludes the max, so each part is an eight-digit number
                // and the stored hash has sixteen digits.
                hash = UnityEngine.Random.Range(11111111, 99999999).ToString();
                hash += UnityEngine.Random.Range(11111111, 99999999).ToString();
            }
            else
            {
                hash = "000000000000";
            }
            PlayerPrefs.SetString("hash", hash);
        }

        // 日別ログインカウント（同じ日に２回目以降送信しない）
        AppliDataTransmission.DataTransmission(DataType.日別ログインカウント, true);
    }

    IEnumerator Start()
    {
        // 広告表示
        if(actad.ableDisplay())
        {
            actad.Display();
        }
        else
        {
            // When the ad cannot be shown yet, the banner is tried half a second later instead.
            Invoke("adshow", 0.5f);
        }

        // データファイルをダウンロード
        System.Text.StringBuilder url = new System.Text.StringBuilder();
        url.Append(ステージダウンロードURL);
        url.Append("?version=");
        url.Append("104");
        // Waiting on the download coroutine means the music and the fade-out start only once the
        // data is in.
        yield return StartCoroutine(DataFile.StageDownLoad(url.ToString()));

        // 音楽再生
        AudioController.PlayMusic("タイトル");

        // 処理を止めた分だけ待ち直し
        yield return null;

        // フェードアウト
        float addtime = 0f;
        float alpha = 0f;
        const float interval = 0.5f;
        // Alpha goes from 1 to 0 over 0.5 seconds; at 60 frames per second, addtime is about 0.25
        // after 15 frames, giving alpha 0.5. The last pass overshoots the interval and Lerp
        // clamps, and the lines after the loop set 0 and hide the cover outright.
        while (addtime <= interval)
        {
            addtime += Time.deltaTime;
            alpha = Mathf.Lerp(1f, 0f, addtime / interval);
            MyException.SetColor(fade, alpha);
            yield return null;
        }
        MyException.SetColor(fade, 0f);
        MyException.SetActive(fade, false);
        yield return null;
    }

    void adshow()
    {
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.AdShowBanner();
        }
    }

    /// <summary>
    /// Turns every button in the serialized array back on; nothing in this class disables them.
    /// </summary>
    public void ActAdClose()
    {
        for (int n = 0; n < button.Length; n++)
        {
            button[n].isEnabled = true;
        }
    }

    public void OnStart(UIButton start)
    {
        // Hiding the pressed button keeps it from starting the load a second time.
        start.gameObject.SetActive(false);
        //プロローグを見てないならプロローグシーンへ
        StartCoroutine("_LoadLevel");
    }

    IEnumerator _LoadLevel()
    {
        MyException.SetColor(fade, 0f);
        MyException.SetActive(fade, true);
        //フェードイン
        float addtime = 0f;
        float alpha = 0f;
        const float interval = 0.5f;
        while (addtime <= interval)
        {
            addtime += Time.deltaTime;
            alpha = Mathf.Lerp(0f, 1f, addtime / interval);
            MyException.SetColor(fade, alpha);
            yield return null;
        }
        MyException.SetColor(fade, 1f);
        yield return null;
        if(PlayerPrefs.GetInt("プロローグ", 0) == 0)
        {
            // The flag is written before loading, so only the first start goes to the prologue.
            PlayerPrefs.SetInt("プロローグ", 1);
            Application.LoadLevel("Prologue");
        }
        else
        {
            Application.LoadLevel("StageSelect");
        }
        yield return null;
    }
}
