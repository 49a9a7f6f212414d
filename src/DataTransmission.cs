/*
 * Builds a report of the current player's stage result as '&'-joined key=value pairs, encrypts it
 * with Crypt.Encrypt and posts it as form field "d" to member_check_url. The post is made only
 * when transmission is set and the URL is non-empty, and an Android activity indicator is shown
 * around it. DataCreate runs from Start when auto is set, or through the static
 * PlayerDataTransmission on the singleton instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class DataTransmission : Singleton<DataTransmission> {

    public string member_check_url = "None";

    public  bool transmission;
    public  bool auto;

    //ランク
    private static Dictionary<string, int> hq;


    // Use this for initialization
    private IEnumerator Start() {

        if (auto) {
            yield return StartCoroutine("DataCreate");
        }

    }


    public static void PlayerDataTransmission() {
        Singleton<DataTransmission>.Instance._PlayerDataTransmission();
    }

    private void _PlayerDataTransmission() {
        StartCoroutine("DataCreate");
    }


    public IEnumerator DataCreate() {

        //ランク設定
        int rank = 1;
        // Rank letters map S=5, A=4, B=3, C=2, and any other value, including none, maps to 1;
        // e.g. "B" is sent as rank=3.
        switch (Session.GetString("ランク")) {
            case "S": rank = 5; break;
            case "A": rank = 4; break;
            case "B": rank = 3; break;
            case "C": rank = 2; break;
            default: rank = 1; break;
        }

        // 送信するデータを作成.
        StringBuilder data = new StringBuilder();
        data.Append("hash=");
        data.Append(PlayerPrefs.GetString("hash", "000000000000"));
        data.Append("&os=");
        data.Append("android");
        data.Append("&version=");
        data.Append(Constans.バージョン); //アプリのバージョンコート
        data.Append("&username=");
        // Only the username is URL-escaped; the stage has '-' replaced by '_', so "1-2" is sent as
        // "1_2".
        data.Append(WWW.EscapeURL(PlayerPrefs.GetString("username", "名もなき魔王")));
        data.Append("&stage=");
        data.Append(Session.GetString("プレイステージ").Replace("-", "_"));
        data.Append("&rank=");
        data.Append(rank.ToString());
        data.Append("&cleartime=");
        data.Append(Session.GetInt("クリアタイム"));

        Debug.Log(data.ToString());

        // 暗号化する.
        string data_crypt = Crypt.Encrypt(data.ToString());

        // 処理中を表示する.
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        // The indicator is started and stopped even when nothing is sent.
        Handheld.StartActivityIndicator();

        // データ送信する.
        if (transmission && !string.IsNullOrEmpty(member_check_url)) {
            Debug.Log(member_check_url);
            yield return StartCoroutine(Transmission(data_crypt));
        }

        // 処理中を非表示する.
        Handheld.StopActivityIndicator();

        yield return null;
    }

    private IEnumerator Transmission(string arg_cryptdata) {
        // テスト.
        Debug.Log("DataTransmission::Transmission");

        WWWForm form = new WWWForm();
        form.AddField("d", arg_cryptdata);

        using (var www = new WWW(member_check_url, form)) {
            yield return www;

            // The server's reply is only logged; nothing is returned to the caller or retried on
            // error.
            if (string.IsNullOrEmpty(www.error)) {
                //正常ロード.
                Debug.Log("成功 : " + www.text);

            } else {
                //エラー.
                Debug.LogWarning("エラー : " + www.error);
            }
        }
    }



}
