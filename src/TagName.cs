/// <summary>
/// タグ名定数クラス.
/// </summary>
public static class TagName {
    /// <summary>
    /// Untagged.
    /// </summary>
    public const string Untagged = "Untagged";
    /// <summary>
    /// Respawn.
    /// </summary>
    public const string Respawn = "Respawn";
    /// <summary>
    /// Finish.
    /// </summary>
    public const string Finish = "Finish";
    /// <summary>
    /// EditorOnly.
    /// </summary>
    public const string EditorOnly = "EditorOnly";
    /// <summary>
    /// MainCamera.
    /// </summary>
    public const string MainCamera = "MainCamera";
    /// <summary>
    /// Player.
    /// </summary>
    public const string Player = "Player";
    /// <summary>
    /// GameController.
    /// </summary>
    public const string GameController = "GameController";
    /// <summary>
    /// UIManager.
    /// </summary>
    public const string UIManager = "UIManager";
    /// <summary>
    /// UICamera.
    /// </summary>
    public const string UICamera = "UICamera";
    /// <summary>
    /// BackGround.
    /// </summary>
    public const string BackGround = "BackGround";
    /// <summary>
    /// Cell.
    /// </summary>
    public const string Cell = "Cell";
    /// <summary>
    /// GameOver.
    /// </summary>
    public const string GameOver = "GameOver";
    /// <summary>
    /// StageCamera.
    /// </summary>
    public const string StageCamera = "StageCamera";
    /// <summary>
    /// Sord.
    /// </summary>
    public const string 剣 = "剣";
    /// <summary>
    /// PlayerMagic.
    /// </summary>
    public const string PlayerMagic = "PlayerMagic";
    /// <summary>
    /// PlayerFoot.
    /// </summary>
    public const string PlayerFoot = "PlayerFoot";
    /// <summary>
    /// PlayerBody.
    /// </summary>
    public const string PlayerBody = "PlayerBody";
    /// <summary>
    /// Empty
    /// </summary>
    public const string Empty = "Empty";
    /// <summary>
    /// Ground.
    /// </summary>
    public const string Ground = "Ground";
    /// <summary>
    /// Wall.
    /// </summary>
    public const string Wall = "Wall";
    /// <summary>
    /// Soil.
    /// </summary>
    public const string Soil = "Soil";
    /// <summary>
    /// Ice.
    /// </summary>
    public const string Ice = "Ice";
    /// <summary>
    /// Goal.
    /// </summary>
    public const string Goal = "Goal";
    /// <summary>
    /// NendIcon.
    /// </summary>
    public const string NendIcon = "NendIcon";
    /// <summary>
    /// NendIcon2.
    /// </summary>
    public const string NendIcon2 = "NendIcon2";
    /// <summary>
    /// imobicon.
    /// </summary>
    public const string imobicon = "imobicon";
    /// <summary>
    /// webicon.
    /// </summary>
    public const string webicon = "webicon";
    /// <summary>
    /// GFIcon.
    /// </summary>
    public const string GFIcon = "GFIcon";
    /// <summary>
    /// Adicon2.
    /// </summary>
    public const string Adicon2 = "Adicon2";
    /// <summary>
    /// Enemy.
    /// </summary>
    public const string Enemy = "Enemy";
    /// <summary>
    /// Fire.
    /// </summary>
    public const string 火 = "火";
    /// <summary>
    /// Ice.
    /// </summary>
    public const string 氷 = "氷";
    /// <summary>
    /// Earth.
    /// </summary>
    public const string 土 = "土";
    /// <summary>
    /// Wind.
    /// </summary>
    public const string 風 = "風";
}
