/// <summary>
/// ボタン種別.
/// </summary>
[System.Flags]
public enum ButtonType {
    LeftButton = 0x01,
    RightButton = 0x02,
    PauseButton = 0x04,
    AttackButton = 0x08,
    JumpButton = 0x10,
    MagickButton = 0x20,
    M_LeftButton = 0x40,
    M_RrightButton = 0x80,
    /// <summary>
    /// 0xff is the OR of the eight single-bit buttons above, so AllButton covers every button, and
    /// 需要なし equals it.
    /// </summary>
    AllButton = 0xff,
    /// <summary>
    /// 攻撃中・イベント中に押せなくするボタン(全て).
    /// </summary>
    需要なし = AllButton
}
