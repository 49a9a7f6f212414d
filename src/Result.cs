/*
 * Shows the result screen and updates saved progress. Awake counts a retry, then uses the
 * session's stage-clear flag to show either the clear or the game-over panel and update saved
 * coins. Start schedules one ad-banner toggle and fades the cover sprite from opaque to clear. On
 * a clear, the fade first waits for data creation, and all buttons are re-enabled only after the
 * fade. StageSelect and Retry reset the clear flag, block buttons and fade to opaque before
 * loading a scene.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class Result : MonoBehaviour {
    public GameObject adframe;
    [System.Serializable]
    public class UI {
        public GameObject clear;
        public GameObject over;
        public UILabel cleartime;
        public UILabel score;
        public UILabel coin;
        public UILabel rank;
        public UILabel stop_label;
    }
    public UI ui;
    public tk2dSprite fade;

    void Awake() {
        // The retry count grows on every result screen, whether the stage was cleared or lost.
        int cnt = PlayerPrefs.GetInt("RetryCnt", 0);
        PlayerPrefs.SetInt("RetryCnt", cnt + 1);

        // Awake runs before Start, so the panel is chosen before FadeOut reads the same flag.
        if (Session.GetBoolean("ステージクリア", false)) {
            StageClear();
        }
        else {
            GameOver();
        }
    }

    void Start() {
            float switchtime = Random.Range(1f, 1.3f);
            // Invoke runs the toggle once, after a random delay of 1 to 1.3 seconds.
            Invoke("BigBannerSwitch", switchtime);
        StartCoroutine("FadeOut");
    }
    public void BigBannerSwitch() {
        // The frame's current state picks the direction. Inactive shows the big banner; active
        // hides it and restores the icon and normal banner.
        if (!adframe.activeSelf) {
            adframe.SetActive(true);
            if (Singleton<AdManager>.Instance != null) {
                Singleton<AdManager>.Instance.AdShowBigBanner();
            }
        }
        else {
            adframe.SetActive(false);
            if (Singleton<AdManager>.Instance != null) {
                Singleton<AdManager>.Instance.AdHideBigBanner();
                Singleton<AdManager>.Instance.AdShowIcon();
                Singleton<AdManager>.Instance.AdShowBanner();
            }
        }
    }
    IEnumerator FadeOut() {
        fade.SetColor(1);
        fade.SetActive(true);

        if (Session.GetBoolean("ステージクリア", false)) {
            // The cover stays opaque until DataCreate finishes.
            yield return StartCoroutine(Singleton<DataTransmission>.Instance.DataCreate());
        }

        float addtime = 0;
        float alpha = 0;
        float interval = 0.5f;
        // Alpha falls linearly over 0.5 s, so addtime 0.25 gives alpha 0.5. The last step can
        // overshoot, so the colour is pinned to 0 afterwards.
        while (addtime <= interval) {
            addtime += Time.deltaTime;
            alpha = Mathf.Lerp(1, 0, addtime / interval);
            fade.SetColor(alpha);
            yield return null;
        }
        fade.SetColor(0);
        fade.SetActive(false);
        yield return new WaitForSeconds(1.2f);

        Controller.ButtonActive = ButtonType.AllButton;

        yield return null;
    }

    /// <summary>
    /// ステージクリア時の結果情報表示
    /// </summary>
    void StageClear() {
        ui.clear.SetActive(true);

        //獲得コイン
        int getcoin = Session.GetInt("取得コイン", 0);
        ui.coin.SetText(getcoin);
        //総所有コイン
        int total_coin = PlayerPrefs.GetInt("総コイン", 0);
        PlayerPrefs.SetInt("総コイン", total_coin + getcoin);

        //クリアタイム
        int sec_time = Session.GetInt("クリアタイム", 0);
        StringBuilder _result = new StringBuilder();
        if (sec_time != 0) {
            int min = sec_time / 60;
            // This always equals sec_time % 60. For example, 125 seconds becomes "02:05", while
            // zero leaves the label empty.
            int sec = (sec_time % 60) == 0 ? 0 : (sec_time % 60);
            _result.Append(min.ToString("d2"));
            _result.Append(":");
            _result.Append(sec.ToString("d2"));
        }
        ui.cleartime.text = _result.ToString();

        //スコア
        int score = Session.GetInt("スコア", 0);
        ui.score.SetText(score);

        //ランク
        ui.rank.text = Session.GetString("ランク", "D");

        //プレイしたステージ
        string stage_num = Session.GetString("プレイステージ").Replace("Stage", string.Empty);
        //クリアしたステージ
        string cstage = PlayerPrefs.GetString("クリアステージ", string.Empty);
        // The stage is appended only if absent, and an empty list gets no leading comma.
        if (System.Array.IndexOf(cstage.Split(','), stage_num) < 0) {
            if (!string.IsNullOrEmpty(cstage)) {
                PlayerPrefs.SetString("クリアステージ", cstage + "," + stage_num);
            }
            else {
                PlayerPrefs.SetString("クリアステージ", stage_num);
            }
        }

        AppliDataTransmission.DataTransmission(DataType.ステージ別クリアカウント, true);
    }

    /// <summary>
    /// ゲームオーバー時の結果情報表示
    /// </summary>
    void GameOver() {
        ui.over.SetActive(true);
        ui.stop_label.text = "やめる";

        //獲得コイン
        int getcoin = Session.GetInt("取得コイン");
        ui.coin.SetText(getcoin);
        //総所有コイン
        int total_coin = PlayerPrefs.GetInt("総コイン", 0);
        // Game over banks half the coins with integer division, so 7 coins add 3.
        PlayerPrefs.SetInt("総コイン", total_coin + (getcoin == 0 ? 0 : getcoin / 2));
    }

    IEnumerator _LoadLevel(string scene) {
        fade.SetColor(0);
        fade.SetActive(true);
        //加算  ボタン操作禁止
        Controller.ButtonActive &= ~ButtonType.AllButton;

        yield return null;

        float addtime = 0;
        float alpha = 0;
        float interval = 0.5f;
        // This is the reverse ramp, from clear to opaque over 0.5 s.
        while (addtime <= interval) {
            addtime += Time.deltaTime;
            alpha = Mathf.Lerp(0, 1, addtime / interval);
            fade.SetColor(alpha);
            yield return null;
        }
        fade.SetColor(1);

        yield return null;
        Application.LoadLevel(scene);
        yield return null;
    }

    public void StageSelect() {
        // Resetting the flag keeps a stale clear result from reaching the next scene.
        Session.SetBoolean("ステージクリア", false);
        //加算  ボタン操作禁止
        Controller.ButtonActive &= ~ButtonType.AllButton;
        StartCoroutine("_LoadLevel", "StageSelect");
    }

    public void Retry() {
        Session.SetBoolean("ステージクリア", false);
        //加算  ボタン操作禁止
        Controller.ButtonActive &= ~ButtonType.AllButton;
        StartCoroutine("_LoadLevel", "Game");
    }
    void OnDestroy() {
        // Leaving the scene any other way also clears the flag.
        Session.SetBoolean("ステージクリア", false);
    }
    void adshow() {
        Singleton<AdManager>.Instance.AdShowBigBanner();
    }
}
