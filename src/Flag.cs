/// <summary>
/// Bit flags with one distinct bit each, so several states combine in one value.
/// </summary>
[System.Flags]
public enum Flag {
    Ground            = 0x01,
    Jump              = 0x02,
    Attack            = 0x04,
    Magic             = 0x08,
    Change            = 0x10,
    GetItemChange     = 0x20,
    Damage            = 0x40,
    GameEnd           = 0x80,
}
