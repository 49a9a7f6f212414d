/*
 * Drives a 2D player character under Unity physics: Awake builds the animation wrapper, and Init
 * must be called after it and before the first Run, which is then called each update. Input
 * handlers (OnMove and OffMove, Jump, OnAttack, OnMagic and the magic selectors) and animation
 * callbacks change state between updates. All of them share the flags bitmask, which gates
 * movement and actions and records grounding and game end. Run checks grounding, walls and falling
 * out of view, moves while a direction is held and no action is active, then hands over to the
 * attack and magic components.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// プレイヤーの挙動を管理するするスクリプト
///
/// プレイヤーキャラクターの移動、攻撃、アニメーション再生、ゲームオーバー判定などを管理している。
/// </summary>
public class EventPlayer : BaseObject {

    //==========================================//
    //											//
    //						定数				//
    //											//
    //==========================================//

    //アニメーション名
    public class AnimaName
    {
        /// <summary>
        /// Every clip name is the character prefix joined to a fixed suffix, so the names later
        /// passed to AnimationPlay are exactly these concatenations.
        /// </summary>
        public AnimaName(string charaname)
        {
            待機 = charaname + "待機";
            歩き = charaname + "歩き";
            ジャンプ = charaname + "ジャンプ";
            落下 = charaname + "落下";
            アクション = charaname + "アクション";
            ダメージ = charaname + "ダメージ";
            ゲームオーバー = charaname + "ゲームオーバー";
        }

        public string 待機 { get; private set; }

        public string 歩き { get; private set; }

        public string ジャンプ { get; private set; }

        public string 落下 { get; private set; }

        public string アクション { get; private set; }

        public string ダメージ { get; private set; }

        public string ゲームオーバー { get; private set; }
    }

    //プレイヤーのフラック
    [System.Flags]
    public enum Flag
    {
        /// <summary>
        /// Each value is a single bit, so several states can be held at once, and each check masks
        /// one bit with &amp;.
        /// </summary>
        Ground = 1 << 0,		//地面についているか
        Jump = 1 << 1,			//ジャンプしてるか
        Attack = 1 << 2,		//攻撃中か
        Magic = 1 << 3,			//魔法発射中か
        Change = 1 << 4,		//武器チェンジ中か
        GetItemChange = 1 << 5,	//アイテムを獲得したので武器チェンジできるか
        Damage = 1 << 6,		//ダメージを受けたか
        GameEnd = 1 << 7,		//ゲーム終了したか
    };

    //==========================================//
    //											//
    //						変数				//
    //											//
    //==========================================//

    //ジャンプ高さ
    public float jump_height = 65;

    //歩行スピード
    [MyRange(100, 300)]
    public int speed = 160;

    //スキルレベルアップ後
    [MyRange(100, 500)]
    public int canged_speed = 200;

    //====================//
    // エディタからアタッチするもの
    //

    [Header("プレイヤーのオブジェクト", "UnityEditorからアタッチするもの")]
    public string header1;

    //攻撃の管理
    public PlayerAttack attack;

    //魔法の管理
    public PlayerMagic magic;

    //プレイヤー本体
    public Transform front;

    //地面判定transform
    public Transform ground_check;

    //壁判定transform
    public Transform wall_check;

    //足元の判定
    public SphereCollider foot;

    //本体当たり判定
    public BoxCollider body;

    //カメラ
    public Camera view_camera;

    //====================//
    // パラメータ
    //

    [Header("プレイヤーのパラメータ", "壁・地面判定、ジャンプの高さ、重力の強さ、ゲームオーバー条件")]
    public string header2;

    //レイヤー
    public LayerMask layer;

    //重力(通常9.81)
    [MyRange(1f, 100f)]
    public float gravity_rate = 1;

    //プレイヤーのフラグ
    [SerializeField]
    [Disable, EnumFlags]
    private Flag flags;

    //他のクラスからの参照
    //プレイヤーのベクトル
    public Vector3 dir { get; private set; }

    //キャッシュ
    private Transform camera_transform;
    private GameManager gamemanager;
    private StageManager stage_manaeger;

    //プレイヤーアニメーション
    private AnimationObj2D player;
    /// <summary>
    /// Clip names are resolved once in Awake from the character prefix.
    /// </summary>
    private AnimaName animaname;

  
    //移動用フラッグ
    private bool tap;

    //ジャンプのスケール
    private float jumpscale;

    //ジャンプのscale目標地点
    private float gravity;

    //剣のレベル
    private int sword_lv;

    //魔法の種類
    private int magick_number;

    //最大魔法数
    private int max_magic;

    //接地判定
    private RaycastHit info;
    //=================================//
    //                                 //
    //               初期化            //
    //                                 //
    //=================================//

    //初期化時に走る処理
    protected override void Awake()
    {
        //gameobjectとtransformのキャッシュ
        base.Awake();

        //アニメーションコンポーネントの設定
        player = new AnimationObj2D(gameObject);
        // The prefix is fixed here, and Move and IsGround also use the literal "魔王ダメージ", which
        // equals animaname.ダメージ only while this prefix is kept.
        animaname = new AnimaName("魔王");
        // Registering these callbacks routes frame events and clip completion from the tk2d
        // animator back into this class.
        player.Animation2D.AnimationEventTriggered = AnimationEventTriggered;
        player.Animation2D.AnimationCompleted = AnimationCompleted;

        //重力をセットする
        Physics.gravity = Vector3.down * Mathf.Abs(-9.81f) * gravity_rate;

        //キャッシュ
        camera_transform = view_camera.transform;

        //現在の剣のパワーを取得する
        for (int i = 1; i < 5; ++i)
        {
            //PlayerPrefから値を取得
            string value = PlayerPrefs.GetString("武器Lv" + (i + 1).ToString(), "非解放");
            // The loop reads keys 武器Lv2 to 武器Lv5 and keeps the last unlocked index, which is one
            // less than the level in the key. For example, with Lv2 and Lv3 unlocked sword_lv ends
            // as 2, and with none unlocked it stays 0.
            if (value == "解放")
            {
                sword_lv = i;
            }
        }
    }
    //動的生成を行った際に初期化でInitを呼び出す
    public void Init()
        {
        //武器とプレイヤーのベクトルを合わせておく
        dir = player.CacheTransform.right;
        // This places the weapon anchor 64 units ahead along the facing direction, and it needs
        // the player wrapper that Awake creates.
        front.localPosition = dir * 64.0f;

        //攻撃と　魔法の初期化
        attack.Init();

        // max_magic is the highest selectable magic index, counted inclusively by the selectors
        // below.
        magic.Init();

        //最大魔法の取得
        max_magic = Session.GetInt("使用可能魔法", 0);
    }
    //=================================//
    //                                 //
    //               更新              //
    //                                 //
    //=================================//

    //プレイヤーが更新で動く処理
    public void Run()
    {
        // Once StageEnd sets GameEnd, Run does nothing, so checks, movement and the attack and
        // magic updates all stop.
        if((flags & Flag.GameEnd) == Flag.GameEnd)
        {
            return;
        }

        //プレイヤー情報のチェック処理
        Check();

      
        //タップ中かつ、攻撃して無い時
        if (tap && !MyException.HasFlag(flags, Flag.Attack | Flag.Magic))
        {
            //移動処理
            Move();
        }

        //攻撃処理
        attack.Run();

        //魔法処理
        magic.Run();
    }


    //=================================//
    //                                 //
    //               関数              //
    //                                 //
    //=================================//

    //ジャンプ処理
    public void Jump()
    {
        //コントロールできない状態のときは処理を行わない
        if(((flags & Flag.Ground) == 0) || PauseManager.Pause)
        {
            return;
        }


        //アニメーション再生テスト
        if ((!player.AnimationIsPlaying(animaname.ジャンプ)))
        {
            player.AnimationPlay(animaname.ジャンプ);
        }

        //ジャンプ力　何速で地面から離れるか
        float jump = Mathf.Sqrt(2.0f * Mathf.Abs(Physics.gravity.y) * jump_height);
        // The takeoff speed follows v = sqrt(2·g·h), so the rise peaks at jump_height under the
        // current gravity. With gravity_rate 1, g is 9.81 and h 65 give about 35.7, and with
        // gravity_rate 10 about 112.9. The whole velocity is replaced, so any horizontal velocity
        // becomes zero.
        rigidbody.velocity = Vector3.up * jump;
    }


    //プレイヤーを移動するときの関数（左右移動）プレイヤーを倒すとそっち方向に進む
    //引数は画面をタップしたオブジェクトを取得(画面に置いてあるオブジェクトの名前Moveとタップしたオブジェクトの
    //型通知があってたら移動可能にする
    public void OnMove(GameObject tapobj)
    {
        //動かせない時は処理をしない
        if (PauseManager.Pause)
        {
            return;
        }

        //回転値
        Quaternion rotation = Quaternion.identity;

        //タップしたオブジェクトの名前が"Left"なら
        if (tapobj.name == "Left")
        {
            //向きを変える
            rotation.Set(0, 180, 0, 0);
            // Left turns the character around by the rotation set here and starts movement.
            tap = true;
        }
        else if (tapobj.name == "Right")
        {
            if (!tap)
            {
            }
            // Right keeps the identity rotation. An object with any other name also resets the
            // rotation to identity and updates dir below, but leaves tap as it was.
            tap = true;
        }

        //移動方向にオブジェクトを方向転換
        player.CacheTransform.localRotation = rotation;

        //ベクトルにプレイヤーのベクトルを合わせる
        dir = player.CacheTransform.right;

    }

    //プレイヤーを移動するときの関数（左右移動）プレイヤーを倒すとそっち方向に進む
    //タップを外したら移動を止める
    public void OffMove()
    {
        // Only tap is cleared; the facing and dir remain, so the next movement continues in the
        // same direction.
        tap = false;
    }

    //プレイヤーの移動
    private void Move()
    {
       //移動するときのアニメーションを再生
        if (
            !player.AnimationIsPlaying(animaname.歩き) &&
            !player.AnimationIsPlaying(animaname.ジャンプ) &&
            !player.AnimationIsPlaying("魔王ダメージ") &&
            (flags & Flag.Ground) == Flag.Ground
            )
        {
            // The walk clip starts only when grounded and no walk, jump or damage clip is playing,
            // so those clips are not cut off. The position then advances along dir at speed units
            // per second, or canged_speed while Change is set: 160 gives 3.2 units in a 0.02 s
            // frame.
            player.AnimationPlay(animaname.歩き);
        }

        //プレイヤーの移動　どっち向いてるかで移動方向が変わる
        player.Position += dir * Time.deltaTime * ((flags & Flag.Change) != Flag.Change ? speed : canged_speed);
    }


    //攻撃
    public void OnAttack()
    {
        // Only one action runs at a time: an attack is refused while an attack or magic is in
        // progress or the game is paused. Otherwise every button bit is cleared until OffAttack
        // restores them.
        if (MyException.HasFlag(flags, Flag.Attack | Flag.Magic) || PauseManager.Pause)
        {
            //処理を行わない
            return;
        }

        //攻撃中戻る
        Controller.ButtonActive &= (~ButtonType.AllButton);

        //攻撃中のフラグ追加
        flags |= Flag.Attack;


        //攻撃中は行動できないようにする
        MyException.SetGravity(rigidbody, false, RigidbodyConstraints.FreezePositionX);

        //攻撃のアニメーションテスト
        if (
            !player.AnimationIsPlaying(animaname.アクション)
           )
        {
            // The action clip restarts only if it is not already playing.
            player.AnimationPlay(animaname.アクション);
        }

        //sen用のSE再生
        AudioController.Play("剣");

        // Change adds 5 to the level passed, so sword_lv 2 becomes 7.
        attack.Create((flags & Flag.Change) != Flag.Change ? sword_lv : sword_lv + 5);
    }

    //攻撃中のアニメーションが終わったら走る処理
    //待機アニメーションの再生を行いflagsの攻撃フラッグを下げる
    public void OffAttack()
    {
        //待機アニメーションに戻す
        player.AnimationPlay(animaname.待機);

        //攻撃フラッグを下げる
        flags &= (~Flag.Attack);

        // This reverses the lock that OnAttack applied, so movement can resume.
        MyException.SetGravity(rigidbody, true, RigidbodyConstraints.FreezePositionX);

        // The mask is set to all buttons rather than to its value before the attack.
        Controller.ButtonActive = ButtonType.AllButton;
    }

    public void LeftMagickSelect()
    {
        // Stepping left wraps over 0..max_magic inclusive: with max_magic 2, index 0 goes to 2.
        magick_number--;

        magick_number = magick_number < 0 ? max_magic : magick_number;

        // The selected index is pushed to the UI, and OnMagic later fires that index.
        NGUIManager.MagicUI = magick_number;
    }

    public void RightMagickSelect()
    {
        // Stepping right wraps the same range: with max_magic 2, index 2 goes to 0.
        magick_number++;

        magick_number = magick_number > max_magic ? 0 : magick_number;

        NGUIManager.MagicUI = magick_number;
    }

    //魔法を発射する関数
    public void OnMagic()
    {
        // Magic needs nonzero MP and no action in progress. It then locks buttons and motion and
        // untags the foot collider until OffMagic runs.
        if (
            MyException.HasFlag(flags, Flag.Attack | Flag.Magic) ||
            PauseManager.Pause ||
            NGUIManager.MP == 0
           )
        {
            //処理を行わない
            return;
        }

        //魔法発射中戻る
        Controller.ButtonActive &= (~ButtonType.AllButton);

        //魔法発射中のフラグ追加
        flags |= Flag.Magic;

        //魔法発射中は行動できないようにする
        MyException.SetGravity(rigidbody, false, RigidbodyConstraints.FreezePositionX);

        //足の判定を無くす
        foot.tag = "Untagged";

        //魔法発射のアニメーション再生
        player.AnimationPlay(animaname.アクション);

        //魔法発射
        magic.Create(magick_number, (flags & Flag.Change) == Flag.Change);

        //変異中は減らさない
        if ((flags & Flag.Change) != Flag.Change)
        {
            // MP is spent only when Change is not set.
            NGUIManager.MP--;
        }
    }

    //魔法発射アニメーションの後に呼ばれ魔法発射終了
    public void OffMagic()
    {
        //足の判定を戻す
        foot.tag = "PlayerFoot";

        //魔法フラッグを下げる
        flags &= (~Flag.Magic);

        // This undoes OnMagic's motion lock, after the foot tag has been restored above.
        MyException.SetGravity(rigidbody, true, RigidbodyConstraints.FreezePositionX);

        Controller.ButtonActive = ButtonType.AllButton;
    }


    //接地判定チェック関数
    private void IsGround()
    {
        //地面判定
        bool hit = Physics.Linecast(player.Position, ground_check.position, layer);
        // Ground is a line cast from the player's position to ground_check, tested against layer.
        if (hit)
        {
            // Velocity is zeroed only on the transition into the grounded state. Staying grounded
            // leaves it alone, so a jump started while grounded is not cancelled on the next
            // check.
            if ((flags & Flag.Ground) != Flag.Ground)
            {
                //地面に触れているフラッグを立てる
                flags |= Flag.Ground;

                //重力をゼロ
                rigidbody.velocity = Vector3.zero;
            }
        }
        else
        {
            //地面から離れたらフラッグを外す
            if ((flags & Flag.Ground) == Flag.Ground)
            {
                //地面にふれてるフラッグを消す
                flags &= (~Flag.Ground);
            }
        }

        //待機アニメーション
        if ((flags & Flag.Ground) == Flag.Ground)
        {
            // Idle starts only when none of the listed clips is playing, so it never interrupts
            // walk, jump, action or damage.
            if (
                    !player.AnimationIsPlaying(animaname.待機) && !player.AnimationIsPlaying(animaname.歩き) &&
                    !player.AnimationIsPlaying(animaname.ジャンプ) && !player.AnimationIsPlaying(animaname.アクション) &&
                    !player.AnimationIsPlaying("魔王ダメージ")
                )
            {
                player.AnimationPlay(animaname.待機);
            }
        }
        else
        {
            //落下アニメーション
            if (
                    !player.AnimationIsPlaying(animaname.落下) && !player.AnimationIsPlaying(animaname.ジャンプ) &&
                    !player.AnimationIsPlaying("魔王ダメージ")
                    && !player.AnimationIsPlaying(animaname.アクション)
                )
            {
                // The fall clip plays only while moving downward, so rising in the air does not
                // show it.
                if(rigidbody.velocity.y < 0)
                {
                player.AnimationPlay(animaname.落下);
                }
            }
        }
    }

    //壁判定チェック関数
    private void IsWall()
    {
        RaycastHit info;
        // On a hit, the player is set back from the hit point by wall_check's local x along dir.
        // With local x 20 and facing right, it lands 20 units left of the hit.
        if (Physics.Linecast(player.Position, wall_check.position, out info, layer))
        {
            //壁にぶつかったら一つ分戻す
            player.Position = info.point + dir * -wall_check.localPosition.x;
        }
    }

    //プレイヤー情報のチェック処理
    private void Check()
    {
        //接地しているかどうか
        IsGround();
        //壁にぶつかっているかどうか
        IsWall();

        //デバック用
        if (Camera.main.WorldToScreenPoint(player.Position).y <= 300)
        {
            // The game ends when the player's screen y is 300 pixels or less.
            StageEnd();
        }
    }

    //プレイヤーが死んだときの処理
    private void StageEnd()
    {
        //ゲーム終了してない時に、プレイヤーが落ちたら一度だけゲーム終了するフラグを立てる
        if ((flags & Flag.GameEnd) != Flag.GameEnd)
        {
            //ポージングを行わないようにする
            PauseManager.Pause = true;

            //ゲーム終了のフラグをたてる
            flags |= Flag.GameEnd;

            // The coroutine is started by name, so the string must match the method name. The
            // GameEnd check above makes this run only once.
            StartCoroutine("_GameOver");
        }
    }

    //ゴールに触れたら
    private void StageClear()
    {
        // No flag guards this call, so each Goal trigger entry starts another coroutine.
        StartCoroutine("_StageClear");
    }

    IEnumerator _GameOver()
    {
        // The coroutine waits one frame and then ends.
        yield return null;
    }

    IEnumerator _StageClear()
    {
        yield return null;
    }

    //=================================//
    //                                 //
    //             破棄時処理          //
    //                                 //
    //=================================//

    //破棄時に走る関数
    void OnDestroy()
    {
        // Physics.gravity is global and Awake scaled it, so it is reset to the plain downward
        // value when this object goes away.
        Physics.gravity = Vector3.down * 9.81f;
    }


    //=================================//
    //                                 //
    //        その他で呼ばれる処理      //
    //                                 //
    //=================================//

    //衝突チェック（ぶつかったら）
    void OnCollisionEnter(Collision collision)
    {
        var hit = collision.gameObject;
        if (hit.tag == "Soil")
        {
            
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // A trigger tagged Goal clears the stage.
        if (other.tag == "Goal")
        {
            StageClear();
        }
    }

    //アニメーションイベント
    void AnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame_no)
    {
        //アニメーションに設定したフレームのイベント
        var frame = clip.GetFrame(frame_no);
        // A frame event named "終了" returns the character to the idle clip.
        if (frame.eventInfo == "終了")
        {
            player.AnimationPlay(animaname.待機);
        }

        //攻撃アニメーション終了時のイベント
        else if (frame.eventInfo == "アクション終了")
        {
        }
    }


    void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
    }

    void OnApplicationQuit()
    {
    }
}
