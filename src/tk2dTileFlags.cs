/// <summary>
/// タイルに使われるフラグ.
/// </summary>
[System.Flags]
public enum tk2dTileFlags {
    /// <summary>
    /// フラグなし.
    /// </summary>
    None = 0,
    /// <summary>
    /// X軸を反転.
    /// </summary>
    FlipX = 1 << 24,
    /// <summary>
    /// Y軸を反転.
    /// </summary>
    FlipY = 1 << 25,
    /// <summary>
    /// 90度回転.
    /// </summary>
    Rot90 = 1 << 26,
}
