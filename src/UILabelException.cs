using UnityEngine;

/// <summary>
/// UILabelの拡張メソッド
/// </summary>
public static class UILabelException
{
    /// <summary>
    /// 数値を書式付きで表示(書式が空なら数値のまま)
    /// </summary>
    public static void SetText(this UILabel label, int value, string format = "")
    {
        label.text = value.ToString(format);
    }
}
