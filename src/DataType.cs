/// <summary>
/// Names four kinds of counts: daily logins, stage clears, stage plays and weapon owners.
/// </summary>
public enum DataType {  日別ログインカウント, ステージ別クリアカウント, ステージ別プレイカウント, 武器所持ユーザーカウント };
