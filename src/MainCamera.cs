/*
 * Moves the camera horizontally after the player, keeps it between the left and right walls, and
 * hands the final x to the background camera. Awake caches the object, transform and Camera and
 * sets the background for the stored stage level. Run does nothing while paused.
 */
using UnityEngine;

public class MainCamera : Singleton<MainCamera> 
{
	[Header("メインカメラのオブジェクト", "UnityEditorからアタッチする")]
	[SerializeField]string header;
	public BackGroundCamera bg_camera;
	public Transform player;
	public Transform leftwall,rightwall;
	private Camera camera;
	
	// Awakeで指定
	public GameObject CacheGameObject { get; private set; }
	// Awakeで指定
	public Transform CacheTransform { get; private set; }
	
	// 毎アクセスごとのx,y,zプロパティへのアクセスを回避するためのラッパープロパティです
	public Vector3 Position { get { return this.CacheTransform.position; } set { this.CacheTransform.position = value; } }

	private void Awake()
	{
		this.CacheGameObject = this.gameObject;
		this.CacheTransform = this.transform;
		int bg_lv = Session.GetInt("ステージLv", 0);
		bg_camera.SetBackGround(bg_lv);
		camera = CacheGameObject.camera;
	}
	
	public void Run ()
	{
		if(PauseManager.Pause)
			return;
		
		Vector3 pos = camera.WorldToScreenPoint(player.position);
		pos = camera.ScreenToWorldPoint(Vector3.one * (pos.x - Screen.width / 2));
		Position = new Vector3(pos.x, Position.y, Position.z);
		
		/// 背景位置調整
		// カメラの座標画面表示座標に変換
		Vector3 scrn_camera = camera.WorldToScreenPoint(Position);
		// 壁オブジェクトの座標を画面表示座標に変換
		Vector3 scrn_rightwall = camera.WorldToScreenPoint(rightwall.collider.bounds.min);
		
		// カメラの座標が左の壁座標より右側になったらプレイヤー位置の座標変更しない
		if(leftwall.collider.bounds.max.x > Position.x){
			Position = new Vector3(leftwall.collider.bounds.max.x, Position.y, Position.z);
		}
		// カメラの座標が右の壁座標に当たったらそれ以上動かないように座標を変更する
		else if(scrn_rightwall.x < scrn_camera.x + Screen.width)
		{
			// When the right wall's left edge is less than one screen width to the right of the
			// camera on screen, the camera moves to one screen width left of that edge.
			scrn_rightwall = camera.ScreenToWorldPoint(scrn_rightwall - new Vector3(Screen.width, 0, 0));
			Position = new Vector3(scrn_rightwall.x, Position.y, Position.z);
		}
		bg_camera.Run(Position.x);
	}
}
