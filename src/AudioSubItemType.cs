/// <summary>
/// Two kinds of audio sub-item: Clip (0) and Item (1).
/// </summary>
public enum AudioSubItemType { Clip, Item }
