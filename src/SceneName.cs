/// <summary>
/// シーン名定数クラス.
/// </summary>
public static class SceneName {
    /// <summary>
    /// プロローグ.
    /// </summary>
    public const string Prologue = "Prologue";
    /// <summary>
    /// チュートリアル1.
    /// </summary>
    public const string Tutorial1 = "Tutorial1";
    /// <summary>
    /// チュートリアル2.
    /// </summary>
    public const string Tutorial2 = "Tutorial2";
    /// <summary>
    /// タイトル.
    /// </summary>
    public const string Title = "Title";
    /// <summary>
    /// ステージセレクト.
    /// </summary>
    public const string StageSelect = "StageSelect";
    /// <summary>
    /// 魔法陣.
    /// </summary>
    public const string MagicOrb = "MagicOrb";
    /// <summary>
    /// リザルト.
    /// </summary>
    public const string Result = "Result";
    /// <summary>
    /// マップエディット.
    /// </summary>
    public const string MapEditor = "MapEditor";
    /// <summary>
    /// ゲーム中.
    /// </summary>
    public const string Game = "Game";
}
