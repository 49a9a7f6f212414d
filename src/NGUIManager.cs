/*
 * Static properties cache the player's HP, MP, coin count, clear time and spell slot, and each
 * setter writes the new value straight into the matching NGUI widget on the singleton's game_ui.
 * The setters reach these widgets through Instance, so the singleton and its editor-assigned
 * GameUI fields must exist before any value is set.
 */
using UnityEngine;
using System.Text;

public class NGUIManager : Singleton<NGUIManager>
{
    [System.Serializable]
    public class GameUI
    {
        //キャラのステータス
        public UILabel hp;
        public UILabel mp;
        public UILabel coin;
        public UILabel clear_time;
        public UISprite magick;
    }


    private static int hp;
    private static int mp;
    private static int coin;
    private static int time;
    private static int magic_ui;

    public static int HP
    {
        set
        {
            hp = value;
            // Values of 100000 or more show "∞" instead of the number, but the stored value is
            // kept, so the getter still returns the real amount.
            if( hp < 100000 )
            {
                UILabelException.SetText( Instance.game_ui.hp, hp, string.Empty );
            }
            else
            {
                Instance.game_ui.hp.text = "∞";
            }
        }

        get
        {
            return hp;
        }
    }

    public static int MP
    {
        set
        {
            mp = value;
            // Same display cap as HP: 100000 and above shows "∞".
            if (mp < 100000)
            {
                UILabelException.SetText(Instance.game_ui.mp, mp, string.Empty);
            }
            else
            {
                Instance.game_ui.mp.text = "∞";
            }
        }

        get
        {
            return mp;
        }
    }

    public static int Coin
    {
        set
        {
            coin = value;
            // Coin has no display cap, so every value goes through SetText.
            UILabelException.SetText(Instance.game_ui.coin, coin, string.Empty);
        }

        get
        {
            return coin;
        }
    }

    public static int Time
    {
        set
        {
            time = value;

            StringBuilder _time = new StringBuilder();

            // Time is in seconds, so 125 gives minute 2 and second 5, shown as "02:05". Minutes
            // above 99 print with more than two digits.
            int minute = time / 60;
            int second = (time % 60 == 0) ? 0 : time % 60;

            _time.Append(minute.ToString("d2"));
            _time.Append(":");
            _time.Append(second.ToString("d2"));

            Instance.game_ui.clear_time.text = _time.ToString();
        }
        get
        {
            return time;
        }
    }

    public static int MagicUI
    {
        set
        {
            magic_ui = value;

            // A negative value hides the spell frame. Zero or more shows it and picks the sprite by
            // name, so 2 selects "魔法枠2".
            if(magic_ui >= 0)
            {
                Instance.game_ui.magick.spriteName = "魔法枠" + magic_ui;
                Instance.game_ui.magick.enabled = true;
            }
            else
            {
                Instance.game_ui.magick.enabled = false;
            }
        }
        get
        {
            return magic_ui;
        }
    }

    [Header("ゲームUIのオブジェクト", "UnityEditorからアタッチ")]
    [SerializeField] private string header2;
    /// <summary>
    /// Every setter dereferences these widgets, so a field left unassigned in the editor fails on
    /// the first set.
    /// </summary>
    public GameUI game_ui;

    private void Awake()
    {
    }

    private void Start()
    {
    }
}
