/*
 * Builds one query string of counting data, encrypts it with Crypt and starts the scene
 * DataTransmission component's Transmission coroutine with it. Nothing is sent when the caller's
 * flag is off, no such component exists, its own flag is off, or its member_check_url is empty.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// アプリの集計データ(ログイン、ステージのプレイ・クリア、武器の所持)をサーバーに送る.
/// 送信はシーンのDataTransmissionが自分のURLへ行う.
/// </summary>
public static class AppliDataTransmission {

    /// <summary>
    /// 集計データを1件送信する(日別ログインカウントは同じ日に２回目以降送信しない).
    /// </summary>
    public static void DataTransmission(DataType type, bool transmission) {
        global::DataTransmission sender = Singleton<global::DataTransmission>.Instance;
        if (!transmission || sender == null || !sender.transmission || string.IsNullOrEmpty(sender.member_check_url)) {
            return;
        }

        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (type == DataType.日別ログインカウント) {
            // For example, a second login call on the same day finds today's date stored and
            // returns. The date is saved before the coroutine starts, so it stays recorded
            // whatever the send does.
            if (PlayerPrefs.GetString("ログイン日", string.Empty) == today) {
                return;
            }
            PlayerPrefs.SetString("ログイン日", today);
        }

        // 送信するデータを作成.
        StringBuilder data = new StringBuilder();
        data.Append("type=");
        data.Append(type.ToString());
        data.Append("&bundle=");
        data.Append(Constans.バンドル名);
        data.Append("&version=");
        data.Append(Constans.バージョン);
        data.Append("&os=");
        data.Append(Constans.OS);
        data.Append("&hash=");
        data.Append(PlayerPrefs.GetString("hash", "000000000000"));
        // The stage and weapon values are whatever Session last held under those keys, or empty
        // when nothing was set.
        if (type == DataType.ステージ別クリアカウント || type == DataType.ステージ別プレイカウント) {
            data.Append("&stage=");
            data.Append(Session.GetString("プレイステージ"));
        }
        if (type == DataType.武器所持ユーザーカウント) {
            data.Append("&weapon=");
            data.Append(Session.GetString("武器購入"));
        }
        data.Append("&date=");
        data.Append(today);

        Debug.Log(data.ToString());

        sender.StartCoroutine("Transmission", Crypt.Encrypt(data.ToString()));
    }
}
