/*
 * Holds the NGUI control buttons and switches each one on or off from a set of ButtonType flags.
 * At start it lifts the controls above an ad banner on tall screens. The flag value lives in a
 * static field, so reading ButtonActive needs no instance, but setting it reaches every button
 * through the singleton instance. Awake enables all buttons, so the singleton and all eight
 * buttons must be assigned by then.
 */
using UnityEngine;

public class Controller : Singleton<Controller>
{
    [SerializeField, Header("ボタンのオブジェクト", "UnityEditorからアタッチ")]
    string header1;

    [System.Serializable]
    public class UIButtonGroup
    {
        [SerializeField]
        private UIButton _leftbutton;
        [SerializeField]
        private UIButton _rightbutton;
        [SerializeField]
        private UIButton _pausebutton;
        [SerializeField]
        private UIButton _attackbutton;
        [SerializeField]
        private UIButton _magicbutton;
        [SerializeField]
        private UIButton _jumpbutton;
        [SerializeField]
        private UIButton _magicleftbutton;
        [SerializeField]
        private UIButton _magicrhightbutton;

        public UIButton leftbutton{get{return _leftbutton;}}
        public UIButton rightbutton { get { return _rightbutton; } }
        public UIButton pausebutton { get { return _pausebutton; } }
        public UIButton attackbutton { get { return _attackbutton; } }
        public UIButton magicbutton { get { return _magicbutton; } }
        public UIButton jumpbutton { get { return _jumpbutton; } }
        public UIButton m_leftbutton { get { return _magicleftbutton; } }
        public UIButton m_rightbutton { get { return _magicrhightbutton; } }
    }

    /// <summary>
    /// The eight buttons are wired in the editor, and none may be null, because the ButtonActive
    /// setter touches all of them.
    /// </summary>
    public UIButtonGroup ui_button;

    public UISprite ngui_sprite;

    private void Awake()
    {
        ButtonActive = ButtonType.AllButton;
    }

    //押せるボタン一覧
    static ButtonType b_type;
    public static ButtonType ButtonActive
    {
        get { return b_type; }
        // Each set rewrites all eight buttons at once. A button whose own flag MyException.HasFlag
        // does not report in the new value is disabled, even if it was enabled before.
        set
        {
            b_type = value;
            Singleton<Controller>.Instance.ui_button.leftbutton.isEnabled = MyException.HasFlag(b_type, ButtonType.LeftButton);
            Singleton<Controller>.Instance.ui_button.rightbutton.isEnabled = MyException.HasFlag(b_type, ButtonType.RightButton);
            Singleton<Controller>.Instance.ui_button.pausebutton.isEnabled = MyException.HasFlag(b_type, ButtonType.PauseButton);
            Singleton<Controller>.Instance.ui_button.attackbutton.isEnabled = MyException.HasFlag(b_type, ButtonType.AttackButton);
            Singleton<Controller>.Instance.ui_button.magicbutton.isEnabled = MyException.HasFlag(b_type, ButtonType.MagickButton);
            Singleton<Controller>.Instance.ui_button.m_leftbutton.isEnabled = MyException.HasFlag(b_type, ButtonType.M_LeftButton);
            Singleton<Controller>.Instance.ui_button.m_rightbutton.isEnabled = MyException.HasFlag(b_type, ButtonType.M_RrightButton);
            Singleton<Controller>.Instance.ui_button.jumpbutton.isEnabled = MyException.HasFlag(b_type, ButtonType.JumpButton);
        }
    }

    void Start()
    {
        //PCとAndroidの場合
        if (Screen.height > 960)
        {
            var percent = PlayerPrefs.GetFloat("WebDpiRatio", 1);
            //PCでの判定(Retinaディスプレイならratio=0となるので、pc判定可能)
            float baner_height = (percent <= 0.5f) ? 100 : 50*percent;

            //6～7割は広告画像が残っている模様(retinaディスプレイ)
            //描画される広告バナーの領域は
            //全体 - コントローラー領域(80) - バナー広告領域

            baner_height -= ngui_sprite.localSize.y;

            //広告分のUIの高さオフセットを加算
            UIAnchor offset = transform.parent.GetComponent<UIAnchor>();
            // Example: a ratio of 2 gives 100, and a control sprite 80 high leaves 20, so the
            // anchor rises 20 pixels. The offset is added, not set, so it stacks on the anchor's
            // existing value.
            offset.pixelOffset += Vector2.up * baner_height;
        }
    }
}
