/// <summary>
/// Unity layer indices as int constants, each with a matching bit mask. A mask equals 1 shifted
/// left by its layer's index, which is the form Unity layer-mask arguments take, so masks can be
/// OR-ed together to select several layers.
/// </summary>
public static class LayerName
{
    public const int Default            = 0;
    public const int TransparentFX      = 1;
    public const int IgnoreRaycast      = 2;
    public const int Water              = 4;
    public const int MapEditor          = 8;
    public const int UI                 = 9;
    public const int Ground             = 10;
    public const int Enemy              = 11;
    public const int Wall               = 12;
    public const int Player             = 13;
    public const int PlayerBody         = 14;
    public const int MagickFire         = 15;
    public const int StageCamera        = 16;
    public const int BackGround         = 17;
    public const int Carbuncle          = 18;
    public const int MovingFloor        = 19;
    public const int SmoleCoin          = 20;
    public const int GoldSlime          = 21;

    //MaskVer
    public const int DefaultMask        = 0x01;
    public const int TransparentFXMask  = 0x02;
    public const int IgnoreRaycastMask  = 0x04;
    /// <summary>
    /// Layers 3, 5, 6 and 7 have no constants here, so the masks skip 0x08, 0x20, 0x40 and 0x80.
    /// </summary>
    public const int WaterMask          = 0x10;
    public const int MapEditorMask      = 0x100;
    public const int UIMask             = 0x200;
    /// <summary>
    /// For example, Ground is layer 10, and 1 &lt;&lt; 10 = 1024 = 0x400; GroundMask | WallMask
    /// gives 0x1400.
    /// </summary>
    public const int GroundMask         = 0x400;
    public const int EnemyMask          = 0x800;
    public const int WallMask           = 0x1000;
    public const int PlayerMask         = 0x2000;
    public const int PlayerBodyMask     = 0x4000;
    public const int MagickFireMask     = 0x8000;
    public const int StageCameraMask    = 0x10000;
    public const int BackGroundMask     = 0x20000;
    public const int CarbuncleMask      = 0x40000;
    public const int MovingFloorMask    = 0x80000;
    public const int SmoleCoinMask      = 0x100000;
    /// <summary>
    /// GoldSlime is layer 21, and 1 &lt;&lt; 21 = 0x200000.
    /// </summary>
    public const int GoldSlimeMask      = 0x200000;

}
