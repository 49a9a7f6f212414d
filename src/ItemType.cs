/// <summary>
/// Item kinds: HP, MP or full recovery, a magic circle, and two coin sizes.
/// </summary>
public enum ItemType{
    HP回復,
    MP回復,
    HP_MP全回復,
    魔法陣,
    コイン大,
    コイン小,
}
