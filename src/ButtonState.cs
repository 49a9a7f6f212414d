/// <summary>
/// 各ボタンの状態.
/// </summary>
[System.Flags]
public enum ButtonState {
    /// <summary>
    /// One bit each, so both states together are 0x03.
    /// </summary>
    OnMouseDown = 0x01,
    OnMouseUp = 0x02
}
