/// <summary>
/// BGM名定数クラス.
/// </summary>
public static class BGMName {
    /// <summary>
    /// セレクト画面.
    /// </summary>
    public const string セレクト画面 = "セレクト画面";
    /// <summary>
    /// タイトル.
    /// </summary>
    public const string タイトル = "タイトル";
    /// <summary>
    /// プレイ中.
    /// </summary>
    public const string プレイ中 = "プレイ中";
    /// <summary>
    /// ボーナス.
    /// </summary>
    public const string ボーナス = "ボーナス";
    /// <summary>
    /// 必殺技.
    /// </summary>
    public const string 必殺技 = "必殺技";
}
