/*
 * Drives the player: input callbacks (OnMove, Jump, OnAttack, OnMagic and their Off counterparts)
 * change state, and Run, called each frame from outside, checks ground and walls, walks, and
 * forwards to the attack and magic components. State lives in the flags bitmask (Ground, Attack,
 * Magic, Damage, Change, GetItemChange, GameEnd), which gates what each input may do. Transforming
 * is a chain: an item or an expired timer pauses the game and starts the Change coroutine, the
 * effect's 魔王変身 animation event swaps the clip prefix and HP/MP, and completion of the new clip
 * toggles Change and unpauses. HP, MP and coins live in NGUIManager, and game over or stage clear
 * runs only once, guarded by GameEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

/// <summary>
/// プレイヤーの動きを決めるスクリプト
/// </summary>
public class Player : BaseObject
{
	/// <summary>
	///	Editerで宣言したパラメタ
	/// </summary>

	[Header("プレイヤーのオブジェクト", "UnityEditorからアタッチするもの")]
	public string header1;
	//魔法・ロッドオブジェクト
	public PlayerAttack attack = null;
    public PlayerMagic magic = null;
	/// <summary>
	/// プレイヤー前方の判定用
	/// </summary>
	/// <value>The front.</value>
	public Transform front = null;
	/// <summary>
	/// プレイヤー足下の判定用
	/// </summary>
	/// <value>The ground_check.</value>
	public Transform ground_check = null;
    public Transform wall_check = null;
	/// <summary>
	/// プレイヤー足下の判定用
	/// </summary>
	/// <value>The foot.</value>
	public SphereCollider foot = null;
	/// <summary>
	/// プレイヤー本体の判定用
	/// </summary>
	/// <value>The body.</value>
	public BoxCollider body = null;
	/// <summary>
	/// プレイヤー視点のカメラオブジェクト
	/// </summary>
	/// <value>The view camera.</value>
	public Camera view_camera = null;
    public tk2dSpriteAnimator change_effect = null;
    public tk2dSprite damage_effect = null;



	[Header("プレイヤーのパラメータ", "壁・地面判定、ジャンプの高さ、重力の強さ、ゲームオーバー条件")]
	public string header2;
	/// <summary>
	/// 壁や地面の判定
	/// </summary>
	public LayerMask layer;
    /// <summary>
    /// ジャンプの高さ
    /// </summary>
    public float jump_height = 65;
    /// <summary>
    /// Used instead of jump_height while the Change flag is set; changed_gravity_rate and
    /// changed_speed follow the same pattern.
    /// </summary>
    public float changed_jump_height = 129;
    [MyRange(1.0f,100.0f)]
    /// <summary>
    /// 通常時の重力
    /// </summary>
    /// <value>The gravity_air.</value>
    public float gravity_rate;
    [MyRange(1.0f,100.0f)]
    /// <summary>
    /// 魔王状態時の重力
    /// </summary>
    /// <value>The gravity_ground.</value>
    public float changed_gravity_rate;

	[MyRange(100,300)]
	/// <summary>
	/// プレイヤーの移動速度
	/// </summary>
	/// <value>The speed.</value>
    public int speed = 160;

	[MyRange(100,500)]
	/// <summary>
	/// プレイヤーの移動速度
	/// </summary>
	/// <value>The speed.</value>
	public int changed_speed = 200;

	/// <summary>
	/// ダメージによるゲームオーバーに必要なヒットポイント
	/// </summary>
	/// <value>The thirdl.</value>
	[MyRange(1,100)]
	public int hp = 1;
	/// <summary>
	/// 魔法を使うのに必要なヒットポイント
	/// </summary>
	/// <value>The forth.</value>
	[MyRange(1, 100)]
	public int mp = 1;

	/// <summary>
	/// ゲームオーバーになるタグ
	/// </summary>
	/// <value>The gameovertag.</value>
	[EnumFlags]
	public TagMask gameovertag;
    /// <summary>
    /// Seconds a transformation lasts, counted in Check only while change_timer is on.
    /// </summary>
    [MyRange(1, 100)]
    public float change_time = 5.0f;
	//-----------------------------------------

    [DisableAttribute, SerializeField, EnumFlags]
    private Flag flags = default(Flag);

    public Flag Flags
    {
        get
        {
            return flags;
        }
    }

	/// <summary>
	/// プレイヤーの進行方向を表す（正面）
	///	右を正、左方向を負に定めている
	/// </summary>
	/// <value>The dir.</value>
    public Vector3 dir { get; private set; }

    public float damage_alpha { get; set; }
	/// <summary>
    /// プレイヤーの判定の初期値
	/// </summary>
    private Vector3 body_initpos;
    private Vector3 body_size;
    private Vector3 foot_initpos;
	private float foot_size;
    /// <summary>
    /// カメラの座標軸
    /// </summary>
    private Transform camera_transform;

    /// <summary>
    /// 魔法ステージID
    /// </summary>
	private int magick_number = 0;

    /// <summary>
    /// Summed by AddScore and handed to the game manager on stage clear.
    /// </summary>
    private int score = 0;

    private GameManager gamemanager = null;
    private StageManager stage_manaeger = null;
    /// <summary>
    /// Prefix put before animation names. It is empty normally and becomes 変身 at the 魔王変身 event
    /// when transforming, so the walk clip resolves to 魔王歩き or 変身魔王歩き.
    /// </summary>
    private string change = string.Empty;
    private AnimationObj2D player = null;

	/// <summary>
	/// プレイヤーのアニメーション名
	/// </summary>
    public class AnimaName 
	{
		/// <summary>
		/// Each name is the character name plus the state; Awake passes 魔王, giving names such as
		/// 魔王待機.
		/// </summary>
		public AnimaName(string charaname)
		{
            this.待機 = charaname + "待機";
            this.歩き = charaname + "歩き";
            this.ジャンプ = charaname + "ジャンプ";
            this.落下 = charaname + "落下";
            this.アクション = charaname + "アクション";
            this.ダメージ = charaname + "ダメージ";
            this.ゲームオーバー = charaname + "ゲームオーバー";
		}
        public string 待機 { get; private set; }
        public string 歩き { get; private set; }
        public string ジャンプ { get; private set; }
        public string 落下 { get; private set; }
        public string アクション { get; private set; }
        public string ダメージ { get; private set; }
        public string ゲームオーバー { get; private set; }
	}
    private AnimaName animaname;
	/// <summary>
	/// True from a Left or Right press until OffMove; Run walks only while it is set.
	/// </summary>
	private bool tap = false;
    /// <summary>
    /// The highest unlocked weapon level found in Awake, or 0 if none. It is used as the index of
    /// the sword to create.
    /// </summary>
    private int sword_lv = 0;
	private float jumpscale = 0;
	//片足が着地してたらOKとするためのリスト
	private List<BaseCell> cells = null;

    private float gravity;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		this.stage_manaeger = Singleton<StageManager>.Instance;
        this.player = new AnimationObj2D(gameObject);
        this.animaname = new AnimaName("魔王");

        // The body animator and the transformation effect report to the same two handlers, which
        // tell them apart by event text or clip name.
        this.player.Animation2D.AnimationEventTriggered = this.AnimationEventTriggered;
        this.player.Animation2D.AnimationCompleted = this.AnimationCompleted;
        change_effect.AnimationEventTriggered = this.AnimationEventTriggered;
        change_effect.AnimationCompleted = this.AnimationCompleted;
		//ゲームマネージャーを取得
		this.gamemanager = Singleton<GameManager>.Instance;
        // Physics.gravity is global, so this scales gravity for the whole scene: with gravity_rate
        // 10 it becomes 98.1 downward. OnDestroy restores 9.81.
        Physics.gravity = Vector3.down * Mathf.Abs(-9.81f) * gravity_rate;
        this.cells = this.stage_manaeger.Cells;
		this.camera_transform = view_camera.transform;

		//HP・MPを更新
		NGUIManager.HP = this.hp;
		NGUIManager.MP = this.mp;
        NGUIManager.Coin = 0;

		//武器の状態
		for (int i = 1; i < 5; ++i)
		{
			// Keys 武器Lv2 to 武器Lv5 are checked and the last unlocked one wins, so with Lv2 and Lv3
			// unlocked, sword_lv becomes 2.
			var value = PlayerPrefs.GetString("武器Lv" + (i + 1).ToString(), "非解放");
			if (value == "解放")
			{
				this.sword_lv = i;
			}
		}

        body_initpos = body.center;
        body_size = body.size;
        foot_initpos = foot.transform.localPosition;
        foot_size = foot.radius;
	}

	/// <summary>
	/// プレイヤーの初期化
	/// </summary>
	public void Init()
	{
		//遷移先からプレイヤー位置を取得・更新
		this.player.Position = this.stage_manaeger.InitPos;
		//プレイヤーの進行方向は右
		this.dir = this.player.CacheTransform.right;
		// front sits 64 units ahead along the facing direction.
		this.front.localPosition = this.dir * 64.0f;

		//プレイヤーの攻撃魔法を初期化
		this.attack.Init();
		this.magic.Init();

        // The highest selectable magic index. The selectors wrap over 0 to this value, inclusive.
        this.max_magic = Session.GetInt("使用可能魔法", 0);
	}

    /// <summary>
    /// プレイヤーの移動・状態の確認
    /// </summary>
    public void Run()
    {
        //GameEndのフラグが立っていたら以下の更新処理を行わない
        if(MyException.HasFlag(this.flags, Flag.GameEnd))
            return;

		// Check runs before moving, so the ground flag and the wall push-back are current for this
		// frame.
		this.Check();
		// Walking is held back while attacking or casting, even with a direction pressed.
		if(this.tap == true && !MyException.HasFlag(this.flags, Flag.Attack | Flag.Magic))
        {
            this.Move();
        }
		this.attack.Run();
		this.magic.Run();
    }

	/// <summary>
	/// プレイヤーのジャンプ処理
	/// </summary>
	public void Jump()
	{
		//地面にいないならジャンプしない
		if(!MyException.HasFlag(this.flags, Flag.Ground) || PauseManager.Pause) return;

        // The sound and clip start only if the jump clip isn't already playing, but the velocity
        // is set on every accepted call.
        if(!this.player.AnimationIsPlaying(change + this.animaname.ジャンプ))
        {
            AudioController.Play("ジャンプ");
            this.player.AnimationPlay(change + this.animaname.ジャンプ);
        }
        var height = MyException.HasFlag(flags, Flag.Change) ? changed_jump_height : jump_height;
		// The launch speed for a height h is sqrt(2·g·h): with g at 98.1 and height 65, this comes
		// to about 112.9 units per second.
		var v = Mathf.Sqrt(2.0f * Mathf.Abs(Physics.gravity.y) * height);
        // The whole velocity is replaced, so any sideways component is dropped; walking moves the
        // position directly in Move.
        rigidbody.velocity = Vector3.up * v;
	}

	/// <summary>
	/// プレイヤー移動の開始
	/// </summary>
	/// <param name="tapobj">Tapobj.</param>
	public void OnMove(GameObject tapobj)
	{
		if(PauseManager.Pause) return;

		// Right keeps the identity rotation and Left sets q to a turn about Y, and dir is read
		// back from the transform afterwards. Any other button name still resets the rotation
		// without setting tap.
		Quaternion q = Quaternion.identity;
		if(tapobj.name == "Left")
		{
			//左に向いているときは左にダメージ判定を表示する
            this.damage_effect.transform.localPosition = Vector3.forward;
			q.Set(0, 180, 0, 0);
			this.tap = true;

		}
		else if(tapobj.name == "Right")
		{
			//右に向いているときは右にダメージ判定を表示する
            this.damage_effect.transform.localPosition = Vector3.back;
			this.tap = true;
		}
        this.player.CacheTransform.localRotation = q;
		this.dir = player.CacheTransform.right;
		
	}

	/// <summary>
	/// プレイヤー移動の終了
	/// </summary>
	public void OffMove()
	{
		this.tap = false;
		
	}

	/// <summary>
	/// プレイヤーの移動・アニメーションの変更
	/// </summary>
	private void Move()
	{
		// The walk clip starts only on the ground, and never over a jump or damage clip.
		if(!this.player.AnimationIsPlaying(change + this.animaname.歩き) &&
            !this.player.AnimationIsPlaying(change + this.animaname.ジャンプ) &&
            !this.player.AnimationIsPlaying("魔王ダメージ") &&
			MyException.HasFlag(this.flags,Flag.Ground))
		{
            this.player.AnimationPlay(change + this.animaname.歩き);
		}
        // Position moves directly at speed units per second: 160 by default, or changed_speed
        // (200) when transformed.
        player.Position += this.dir * Time.deltaTime * (MyException.HasFlag(this.flags, Flag.Change) ? this.changed_speed : this.speed);
	}

	/// <summary>
	/// けんを出す
	/// </summary>
	public void OnAttack()
	{
		//攻撃中、魔法中ならけんは出さない
		if (MyException.HasFlag(this.flags, Flag.Attack | Flag.Magic) || PauseManager.Pause) return;

        AudioController.Play("剣");

		//攻撃中、魔法ボタンを押さないようにする
		//イベント中もけんを出さないようにする
		Controller.ButtonActive &= ~ButtonType.需要なし;

		this.flags |= Flag.Attack;
		// Passes false with X frozen; OffAttack passes true, so every OnAttack needs a matching
		// OffAttack.
		MyException.SetGravity(this.rigidbody, false, RigidbodyConstraints.FreezePositionX);
        // The action clip restarts only if it isn't already playing. The sword created next is
        // entry sword_lv, or sword_lv + 5 when transformed.
        if ( !this.player.AnimationIsPlaying(change + this.animaname.アクション))
		{
            this.player.AnimationPlay(change + this.animaname.アクション);

		}

		//けんの作成
        this.attack.Create(MyException.HasFlag(flags, Flag.Change) ? this.sword_lv + 5 : this.sword_lv);
	}

	/// <summary>
	/// けんを出せる状態に戻す
	/// </summary>
	public void OffAttack()
	{
		// Sword1.OffEnable reaches this through SendMessage when the sword finishes.
		this.flags &= ~Flag.Attack;
		MyException.SetGravity(this.rigidbody, true, RigidbodyConstraints.FreezePositionX);

		if(NGUIManager.MagicUI >= 0)	Controller.ButtonActive = ButtonType.AllButton; //魔法を獲得してたらすべてのボタンを使用中状態
		else Controller.ButtonActive = ButtonType.AllButton & ~(ButtonType.MagickButton|ButtonType.M_LeftButton|ButtonType.M_RrightButton);//魔法を獲得してなかったら魔法の有効化を行わない
	}

    /// <summary>
    /// The upper bound for magick_number, loaded from the session in Init.
    /// </summary>
    int max_magic = 0;
    public void LeftMagickSelect()
    {
        magick_number--;
        // Wraps to the top: with max_magic at 2, stepping left from 0 gives 2.
        magick_number = magick_number < 0 ? this.max_magic : magick_number;
        NGUIManager.MagicUI = magick_number;
    }

    public void RightMagickSelect()
    {
        magick_number++;
        // Past max_magic the selection wraps back to 0.
        magick_number = magick_number > this.max_magic ? 0 : magick_number;
        NGUIManager.MagicUI = magick_number;
    }

	/// <summary>
	/// 魔法を出す
	/// </summary>
	public void OnMagic()
	{
		//攻撃中、魔法中なら魔法を出さない
		if(MyException.HasFlag(this.flags, Flag.Attack | Flag.Magic) || PauseManager.Pause) return;

		//MPが0だったら魔法を出さない
		if(NGUIManager.MP == 0)
        {
            // At 0 MP the cast is refused with a cancel sound, and no flags or buttons change.
            AudioController.Play("キャンセル");
            return;
        }

		//攻撃中、魔法ボタンを押さないようにする
		//イベント中もけんを出さないようにする
		Controller.ButtonActive &= ~ButtonType.需要なし;

		this.flags |= Flag.Magic;
		MyException.SetGravity(this.rigidbody, false, RigidbodyConstraints.FreezePositionX);

		// While casting, the foot loses its PlayerFoot tag, so DirMovingFloor stops carrying the
		// player until OffMagic restores it.
		this.foot.tag = "Untagged";
        this.player.AnimationPlay(change + animaname.アクション);

		//魔法の生成
        this.magic.Create(this.magick_number, MyException.HasFlag(flags, Flag.Change));
        // Casting while transformed costs no MP.
        if(!MyException.HasFlag(flags, Flag.Change))
            NGUIManager.MP--;
	}

	/// <summary>
	/// 魔法を出しし終わる
	/// </summary>
	public void OffMagic()
	{
		//足下の判定のタグを元に戻す
		this.foot.tag = "PlayerFoot";

		// One caller is AnimationCompleted, when 変身魔王アクション ends while Magic is set.
		this.flags &= ~Flag.Magic;
		MyException.SetGravity(this.rigidbody, true, RigidbodyConstraints.FreezePositionX);

        if(NGUIManager.MagicUI >= 0)	Controller.ButtonActive = ButtonType.AllButton; //魔法を獲得してたらすべてのボタンを使用中状態
        else Controller.ButtonActive = ButtonType.AllButton & ~(ButtonType.MagickButton|ButtonType.M_LeftButton|ButtonType.M_RrightButton);//魔法を獲得してなかったら魔法の有効化を行わない
	}

    private RaycastHit info;
    private void IsGround()
    {
        // A line from the body to ground_check against layer decides grounding. On the frame of
        // landing, the whole velocity is zeroed once.
        bool line = Physics.Linecast(player.Position, this.ground_check.position, layer);

        if(line)
        {
            if(!MyException.HasFlag(this.flags, Flag.Ground))
            {
                this.flags |= Flag.Ground;
                rigidbody.velocity = Vector3.zero;
            }
        }
        else
        {
            if(MyException.HasFlag(this.flags, Flag.Ground))
                this.flags &= ~Flag.Ground;
        }

        // On the ground, idle starts only when no other player clip is running. In the air, the
        // fall clip starts once the vertical velocity turns downward.
        if(MyException.HasFlag(this.flags, Flag.Ground))
        {
            if(!this.player.AnimationIsPlaying(change + animaname.待機) &&
                !this.player.AnimationIsPlaying(change + this.animaname.歩き) &&
                !this.player.AnimationIsPlaying(change + this.animaname.ジャンプ)&&
                !this.player.AnimationIsPlaying(change + this.animaname.アクション)&&
                !this.player.AnimationIsPlaying("魔王ダメージ"))
            {
                this.player.AnimationPlay(change + animaname.待機);
            }
        }
        else if(!player.AnimationIsPlaying(change + this.animaname.落下) &&
            !player.AnimationIsPlaying(change + animaname.ジャンプ) &&
            !player.AnimationIsPlaying("魔王ダメージ") &&
            !this.player.AnimationIsPlaying(change + this.animaname.アクション))
        {
            if(rigidbody.velocity.y < 0)
            {
                this.player.AnimationPlay(change + animaname.落下);
            }
        }
    }

    private void IsWall()
    {
        RaycastHit info;
		if(Physics.Linecast(this.player.Position, wall_check.position, out info, layer))
        {
            // On a wall hit, the player is set back from the hit point by the check's local x
            // offset against dir, so it stops against the wall.
            player.Position = info.point + dir*-wall_check.localPosition.x;
        }
	}

	private void Check()
	{
        IsGround();
        IsWall();
        // Once the player's screen-space y drops to 300 pixels or less, the stage ends as a game
        // over.
        if(Camera.main.WorldToScreenPoint(player.Position).y <= 300)	this.StageEnd();

        if(MyException.HasFlag(this.flags, Flag.Change))
        {
            if(this.change_timer)
            {
                // Reverting waits until change_time has passed and the player is grounded, so a
                // timer that runs out in mid-air waits for landing.
                change_addtime += Time.deltaTime;
                if(change_addtime >= change_time && MyException.HasFlag(this.flags, Flag.Ground))
                {
                    //攻撃中、魔法ボタンを押さないようにする
                    //イベント中もけんを出さないようにする
                    Controller.ButtonActive &= ~ButtonType.需要なし;
                    // The timer turns off here and turns on again when the next transformation
                    // completes.
                    change_timer = !change_timer;
                    change_addtime = 0;
                    // The pause and the Y freeze set here are undone in AnimationCompleted when
                    // the revert clip ends.
                    PauseManager.Pause = true;
                    MyException.SetGravity(this.rigidbody, false, RigidbodyConstraints.FreezePositionY);
                    StartCoroutine("Change");
                }
            }
        }
	}
    private float change_addtime = 0.0f;
    /// <summary>
    /// On from the end of a transformation until its revert starts.
    /// </summary>
    private bool change_timer = false;
    /// <summary>
    /// アイテムを取得した時のイベントハンドラ
    /// </summary>
    private void ItemGet(ItemType type)
    {
        // HP回復
        if(type == ItemType.HP回復)
        {
            AudioController.Play("回復");
            NGUIManager.HP += 3;
            // Heals 3, capped at hp: with hp at 5 and HP at 4, the result is 5.
            if(NGUIManager.HP >= this.hp) NGUIManager.HP = this.hp;
        }
        // MP回復
        else if(type == ItemType.MP回復)
        {
            AudioController.Play("回復");
            NGUIManager.MP += 5;
            // Restores 5 MP, capped at mp.
            if(NGUIManager.MP >= this.mp) NGUIManager.MP = this.mp;
        }

        // HPMP完全回復
        else if(type == ItemType.HP_MP全回復)
        {
            AudioController.Play("回復");
            NGUIManager.HP = hp;
            NGUIManager.MP = mp;
        }

        // 変態
        else if(type == ItemType.魔法陣)
        {
            // Only an untransformed player reacts. GetItemChange tells the later animation event
            // that this is a transformation and not a revert.
            if(!MyException.HasFlag(this.Flags, Flag.Change))
            {
                // The effect sits in front when facing left (right axis x below 0), and behind
                // otherwise.
                if(this.CacheTransform.right.x < 0.0f)
                {
                    this.change_effect.transform.localPosition = Vector3.forward;
                }
                else
                {
                    this.change_effect.transform.localPosition = Vector3.back;
                }
                //攻撃中、魔法ボタンを押さないようにする
                //イベント中もけんを出さないようにする
                Controller.ButtonActive &= ~ButtonType.需要なし;
                flags |= Flag.GetItemChange;
                PauseManager.Pause = true;
                MyException.SetGravity(this.rigidbody, false, RigidbodyConstraints.FreezePositionY);
                // Cuts off any damage flash so the sprite is fully opaque during the
                // transformation, and allows damage again once it wears off.
                this.StopCoroutine("SubAlpha");
                flags &= ~Flag.Damage;
                this.player.SetSpriteColor(1.0f);
                MyException.SetColor(damage_effect, 0);
                StartCoroutine("Change");
            }
        }
        //コインS
        else if(type == ItemType.コイン小)
        {
            AudioController.Play("コイン取得");
            // A small coin adds 10 and a large one 50; the total is passed on at game over or
            // clear.
            NGUIManager.Coin += 10;
        }
        else if(type == ItemType.コイン大)
        {
            AudioController.Play("コイン取得");
            NGUIManager.Coin += 50;
        }
    }

    private IEnumerator Change()
    {
        float addtime = 0;
        float interval = 0.5f;
        // Lifts the player at 50 units per second for about half a second before the effect
        // starts.
        while(interval >= addtime)
        {
            addtime += Time.deltaTime;
            this.Position += Vector3.up * Time.deltaTime * 50;
            yield return null;
        }
        yield return null;

        // Change still holds the old state here, so when it is unset this is a transformation and
        // changed_gravity_rate applies.
        if(!MyException.HasFlag(flags, Flag.Change))
        {
            Physics.gravity = Vector3.down * Mathf.Abs(-9.81f) * changed_gravity_rate;
            AudioController.Play("変身");
        }
        else
        {
            Physics.gravity = Vector3.down * Mathf.Abs(-9.81f) * gravity_rate;
            AudioController.Play("変身解除");
        }
        // The effect clip's 魔王変身 event and its completion carry the sequence on in the two
        // handlers below.
        MyException.SetActive(change_effect, true);
        change_effect.Play();
        yield return null;
    }

    /// <summary>
    /// ステージが終了したとき
    /// </summary>
    private void StageEnd()
    {
        //終了していたら処理を行わない
        if(MyException.HasFlag(this.flags, Flag.GameEnd)) return;

        // StageEnd and StageClear share the GameEnd guard, so only the first of them ever starts
        // its coroutine.
        AudioController.StopMusic(0.1f);

        PauseManager.Pause = true;

        this.flags |= Flag.GameEnd;
        StartCoroutine("_GameOver");
    }

    private void StageClear()
    {
        //終了していたら処理を行わない
        if (MyException.HasFlag(this.flags, Flag.GameEnd)) return;

        AudioController.StopMusic(0.1f);

        PauseManager.Pause = true;

        this.flags |= Flag.GameEnd;
        StartCoroutine("_StageClear");
    }

    private IEnumerator _GameOver()
    {
        var sound = AudioController.Play("ゲームオーバー");
        // The result call waits for the jingle's clip length to pass.
        yield return new WaitForSeconds(sound.clipLength);
        this.gamemanager.GameOver(NGUIManager.Coin);
        yield return null;
    }

    private IEnumerator _StageClear()
    {
        var sound = AudioController.Play("ゴール");
        yield return new WaitForSeconds(sound.clipLength);
        this.gamemanager.StageClear(NGUIManager.Coin, this.score);
        yield return null;
    }

    //シーン遷移時に物理演算もとに戻す
    private void OnDestroy()
    {
        // Physics.gravity outlives the scene, so it is set back to the unscaled value.
        Physics.gravity = Vector3.down * 9.81f;
    }

    /// <summary>
    /// スコアを加算するイベントハンドラ
    /// </summary>
    /// <param name="addscore">Addscore.</param>
    private void AddScore(int addscore)
    {
        this.score += addscore;
    }

    /// <summary>
    /// 敵からダメージを受けた時のイベントハンドラ
    /// </summary>
    /// <param name="damage_value">Damage value.</param>
    private void EnemyDamage(int damage_value)
    {
        //変身中、ダメージ中にはダメージを受けない
        if(MyException.HasFlag(this.flags, Flag.Change | Flag.Damage))  return;

        //ダメージを与えられるようになっているか
        if(player.Sprite2D.color.a >= 1.0f)
        {
            // Damage applies only while the sprite alpha is 1. Each hit adds one to the session's
            // ダメージカウント, and when HP reaches 0 or less, HP is clamped to 0 and the stage ends.
            AudioController.Play("ダメージ");
            this.flags |= Flag.Damage;
            this.player.AnimationPlay("魔王ダメージ");
            NGUIManager.HP -= damage_value;
            Session.SetInt("ダメージカウント", Session.GetInt("ダメージカウント", 0) + 1);
            if(NGUIManager.HP > 0)	
            {
                this.Flashing();
            }
            else
            {
                NGUIManager.HP = 0;
                this.player.AnimationPlay(this.animaname.ゲームオーバー);
                this.StageEnd();
            }
        }
    }

    /// <summary>
    /// ダメージ時の点滅
    /// </summary>
    private void Flashing()
    {
        // Stopping first keeps two SubAlpha loops from overlapping.
        this.StopCoroutine("SubAlpha");
        this.player.SetSpriteColor(1.0f);
        MyException.SetColor(damage_effect, 0.0f);
        this.StartCoroutine("SubAlpha");
    }

    private IEnumerator SubAlpha()
    {
        float addtime   = 0;
        float interval  = 2.0f;
        int frame = 0;
        while(interval >= addtime)
        {
            ++frame;
            addtime += Time.deltaTime;
            // The damage effect fades from 1 to 0 over the first 0.2 seconds; Lerp clamps after
            // that point.
            MyException.SetColor(this.damage_effect, Mathf.Lerp(1,0.0f,addtime/0.2f));
            // The alpha alternates between 0 and 0.9 each frame for about two seconds, which also
            // stops EnemyDamage from applying hits.
            this.player.SetSpriteColor( (frame%2) == 0 ?  0 : 0.9f );

            yield return null;
        }
        this.player.SetSpriteColor(1.0f);
        MyException.SetColor(this.damage_effect, 0.0f);
        yield return null;

        // Damage is cleared one frame after opacity returns to 1.
        this.flags &= ~(Flag.Damage);
        yield return null;
    }

	/// <summary>
	/// 地面との判定
	/// </summary>
	/// <param name="collision">Collision.</param>
    private void OnCollisionEnter(Collision collision)
    {
        var o = collision.gameObject;
        if(o.tag == "Soil") return;
		
    }

	/// <summary>
	/// ゴールか反応するタグの判定
	/// </summary>
	/// <param name="other">Other.</param>
    private void OnTriggerEnter(Collider other)
    {
        // The Goal tag clears the stage; any other tag whose text appears in the string form of
        // gameovertag ends it.
        if(other.tag == "Goal") 
        {
            this.StageClear();
        }
        else if(this.gameovertag.ToString().Contains(other.tag))
        {
            this.StageEnd();
        }
    }
    private void AnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame_no)
    {
        var frame = clip.GetFrame(frame_no);
        // 終了 returns to the idle clip under the current prefix.
        if(frame.eventInfo == "終了")
        {
            this.player.AnimationPlay(change + this.animaname.待機);
        }
        else if(frame.eventInfo == "アクション終了")
        {
        }
        else if(frame.eventInfo == "魔王変身")
        {
            // With GetItemChange set this is a transformation: the prefix becomes 変身 and HP and MP
            // become 100000. Otherwise the prefix clears and HP and MP return to hp and mp. The
            // flag is cleared either way.
            change = MyException.HasFlag(flags, Flag.GetItemChange) ? "変身" : string.Empty;
            if(MyException.HasFlag(flags, Flag.GetItemChange))
            {
                this.gamemanager.ChangeBGM();
                NGUIManager.HP = 100000;
                NGUIManager.MP = 100000;
            }
            else
            {
                this.gamemanager.ChangeBGMStop();
                NGUIManager.HP = this.hp;
                NGUIManager.MP = this.mp;
            }
            this.flags &= ~(Flag.GetItemChange);
            // Plays 魔王 or 変身魔王; the completion branch below matches this same name.
            this.player.AnimationPlay(change + "魔王");
        }
    }

    private void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // Once its own clip ends, the effect is reset and hidden.
        if(clip.name == "魔王変身")
        {
            change_effect.StopAndResetFrame();
            MyException.SetActive(change_effect, false);
        }
        else if(clip.name == change + "魔王")
        {
            // The timer runs while transformed: on when the transformation completes, off when
            // the revert completes.
            change_timer = !MyException.HasFlag(this.flags, Flag.Change);
            // Toggles Change, then restores the buttons, unpauses, and undoes the Y freeze from
            // Check or ItemGet.
            if(!MyException.HasFlag(this.flags, Flag.Change))
            {
                // 変身したとき
                this.flags |= Flag.Change;
            }
            else
            {
                // 変身が解けたとき
                this.flags &= ~(Flag.Change);
            }
            if(NGUIManager.MagicUI >= 0)	Controller.ButtonActive = ButtonType.AllButton; //魔法を獲得してたらすべてのボタンを使用中状態
            else Controller.ButtonActive = ButtonType.AllButton & ~(ButtonType.MagickButton|ButtonType.M_LeftButton|ButtonType.M_RrightButton);//魔法を獲得してなかったら魔法の有効化を行わない
            PauseManager.Pause = false;
            MyException.SetGravity(this.rigidbody, true, RigidbodyConstraints.FreezePositionY);
        }
        else if(clip.name == "変身魔王アクション")
        {
            // A transformed cast ends when its action clip finishes.
            if(MyException.HasFlag(this.flags, Flag.Magic))
            {
                this.OffMagic();
            }
        }
    }

    /// <summary>
    /// Quitting does nothing here; gravity is restored in OnDestroy.
    /// </summary>
    void OnApplicationQuit ()
    {
    }
}
