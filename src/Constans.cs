/// <summary>
/// 定数クラス.
/// </summary>
public static class Constans {
    /// <summary>
    /// バンドル名.
    /// </summary>
    public const string バンドル名 = "jp.dorlero.maoulv1";
    /// <summary>
    /// バンドルバージョン.
    /// </summary>
    public const string バンドルバージョン = "1.0.4";
    /// <summary>
    /// バージョン.
    /// </summary>
    public const string バージョン = "104";
    /// <summary>
    /// OS
    /// </summary>
    public const string OS = "android";
    /// <summary>
    /// Player.
    /// </summary>
    public const int Player = 0;
    /// <summary>
    /// Playerの攻撃(ソードを見る為のレイヤー)
    /// </summary>
    public const int PlayerAttack = 1;
    /// <summary>
    /// Playerの魔法
    /// </summary>
    public const int PlayerMagic = 2;
    /// <summary>
    /// StageManager.
    /// </summary>
    public const int StageManager = 3;
    /// <summary>
    /// 初期ポイント.
    /// </summary>
    public const int 初期ポイント = 2000;
}
