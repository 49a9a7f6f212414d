//マスクver
[System.Flags]
public enum TagMask {
     /// <summary>
     /// One bit per tag, following TagName order, with Untagged at 0x01 rather than 0.
     /// </summary>
     Untagged         = 0x01,
     Respawn          = 0x02,
     Finish           = 0x04,
     EditorOnly       = 0x08,
     MainCamera       = 0x10,
     Player           = 0x20,
     GameController   = 0x40,
     UIManager        = 0x80,
     UICamera         = 0x100,
     BackGround       = 0x200,
     Cell             = 0x400,
     GameOver         = 0x800,
     StageCamera      = 0x1000,
     剣               = 0x2000,
     PlayerMagic      = 0x4000,
     PlayerFoot       = 0x8000,
     PlayerBody       = 0x10000,
     Empty            = 0x20000,
     Ground           = 0x40000,
     Wall             = 0x80000,
     Soil             = 0x100000,
     Ice              = 0x200000, 
     Goal             = 0x400000, 
     NendIcon         = 0x800000,
     NendIcon2        = 0x1000000,
     imobicon         = 0x2000000,
     webicon          = 0x4000000,
     GFIcon           = 0x8000000,
	 Adicon2		  = 0x10000000,
     Enemy            = 0x20000000,
     火               = 0x40000000,
     /// <summary>
     /// unchecked is needed because 0x80000000 is beyond int's range, and it becomes negative as
     /// the sign bit.
     /// </summary>
     氷               = unchecked((int)0x80000000),
     土               = 0x00000000,
     風               = 0x00000000,
 }
