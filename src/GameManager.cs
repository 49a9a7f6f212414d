/*
 * Runs one play session of a stage. Awake sets the fade, the pause flag, the available magic and
 * the music from stored progress. Start initializes the stage and player and fades in, after which
 * Update drives the player, stage and camera each frame unless paused. Pause switches the pause
 * state, buttons and ads. StageClear and GameOver write results to Session and fade to black
 * before Result picks the next scene, and OnStageSelect fades back to stage selection.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameManager : Singleton<GameManager>
{
	public enum Type 
	{
		ゲーム,
		エディタ,
	}
	public Type アプリ種類 = Type.ゲーム;
	public tk2dSprite fade;
	
	public Player player;
	
	private MainCamera camera;
	private StageManager stage;
	private PauseManager pause_manager;
	
	private bool start;
	private string cleared_stage;
	private string bgm_name;
	private int stagelv;
	private float timer;
	
	
	
	private void Awake ()
	{
		fade.SetColor(1);
		fade.SetActive(true);
		// Pause begins true, so Update does nothing until GameStart finishes its fade.
		PauseManager.Pause = true;
		Time.timeScale = 1.0f;
		pause_manager = GetComponent<PauseManager>();
		stage = Singleton<StageManager>.Instance;
		camera = Singleton<MainCamera>.Instance;
		
		int magicref = 0;
		cleared_stage = PlayerPrefs.GetString("クリアステージ", string.Empty);
		// Clearing 01-4 shows the magic UI with magic 0, and clearing 03-4 as well raises it to 1.
		// Without 01-4 the UI value is -1.
		if(cleared_stage.Contains("01-4")) {
			NGUIManager.MagicUI = 0;
			magicref = 0;
			if(cleared_stage.Contains("03-4")) {
				magicref = 1;
			}
		}
		else {
			NGUIManager.MagicUI = -1;
		}
		
		if(アプリ種類 == Type.エディタ) {
			NGUIManager.MagicUI = 0;
			magicref = 1;
		}
		
		Session.SetInt("使用可能魔法", magicref);
		
		
		stagelv = Session.GetInt("ステージLv");
		// Levels 1 to 3 each pick their own track; any other level plays 平野.
		if(stagelv == 1)
			bgm_name = "森";
		else if(stagelv == 2)
			bgm_name = "谷";
		else if(stagelv == 3)
			bgm_name = "ダンジョン";
		else 
			bgm_name = "平野";
	}
	
	private void Start ()
	{
		Controller.ButtonActive &= ~ButtonType.AllButton;
		
		Invoke("showad", 0.5f);
		stage.Init();
		player.Init();
		Session.SetInt("ダメージカウント", 0);
		StartCoroutine("GameStart");
	}
	
	private IEnumerator GameStart ()
	{
		float addtime = 0;
		float alpha = 0;
		float interval = 0.5f;
		AudioController.PlayMusic(bgm_name);
		while(addtime <= interval) {
			addtime += Time.deltaTime;
			alpha = Mathf.Lerp(1, 0, addtime/interval);
			fade.SetColor(alpha);
			yield return null;
		}
		fade.SetColor(0);
		fade.SetActive(false);
		yield return null;
		
		PauseManager.Pause = false;
		
		start = true;
		
		// With MagicUI at -1, the magic button and its two side buttons stay off while the rest of
		// AllButton is enabled.
		if(NGUIManager.MagicUI >=0 )
		{
			Controller.ButtonActive = ButtonType.AllButton;
		}
		else 
		{
			ButtonType non_active = ButtonType.MagickButton | ButtonType.M_LeftButton | ButtonType.M_RrightButton;
			Controller.ButtonActive = ~non_active & ButtonType.AllButton;
		}
		
		
		yield return null;
		
	}
	
	void Update ()
	{
		if(!start)
			return;
		if(PauseManager.Pause)
			return;		
		// timer is not changed in this class, so the shown time is whole seconds since the level
		// loaded, e.g. 83.7 shows 83.
		NGUIManager.Time = Mathf.FloorToInt(Time.timeSinceLevelLoad - timer);
		player.Run();
		stage.Run();
		camera.Run();
	}
	
	public void Pause ()
	{
		pause_manager.PauseAction();
		// This is checked after PauseAction, so the flag already holds the new state.
		if(PauseManager.Pause) {
			// ボタンの操作を停止
			Controller.ButtonActive &= ~ButtonType.AllButton;
			// アイコン広告表示
			if(Singleton<AdManager>.Instance != null)
			{
				Singleton<AdManager>.Instance.AdShowIcon();
				Singleton<AdManager>.Instance.InterstitialShow();
			}
			
		}
		else {
			if(NGUIManager.MagicUI >=0 )
			{
				Controller.ButtonActive = ButtonType.AllButton;
			}
			else 
			{
				ButtonType non_active = ButtonType.MagickButton | ButtonType.M_LeftButton | ButtonType.M_RrightButton;
				Controller.ButtonActive = ~non_active & ButtonType.AllButton;
			}
			// アイコン広告停止
			if(Singleton<AdManager>.Instance != null)
			{
				Singleton<AdManager>.Instance.AdHideIcon();
			}
		}
	}
	
	public void ChangeBGM ()
	{
		AudioController.PlayMusic("変身中");
	}
	
	public void ChangeBGMStop ()
	{
		AudioController.PlayMusic(bgm_name);
	}
	
	// ステージクリア処理
	public void StageClear (int getcoin, int score)
	{
		Session.SetBoolean("ステージクリア", true);
		Session.SetInt("取得コイン", getcoin);
		Debug.Log(getcoin);
		// クリアタイム
		Session.SetInt("クリアタイム", NGUIManager.Time);
		// スコア
		int _damage = Session.GetInt("ダメージカウント", 0);
		// Example: 60 s, a score of 300 and 2 hits give 2000 - 600 + 300 - 200 = 1500, which is
		// rank B because A needs more than 1500.
		int _total = 2000 - NGUIManager.Time * 10 + score - _damage * 100;
		Session.SetInt("スコア", _total);
		// ランク
		string rank = "D";
		if(_total > 2000) {
			rank = "S";
		}
		else if(_total <= 2000 && _total > 1500) {
			rank = "A";
		}
		else if(_total <= 1500 && _total > 1000) {
			rank = "B";
		}
		else if(_total <= 1000 && _total > 500) {
			rank = "C";
		}
		else
		{
			rank = "D";
		}
		Session.SetString("ランク", rank);
		// Result runs only after the fade completes, since it is passed to FadeIn as the action.
		StartCoroutine(FadeIn(Result));
	}
	
	// ゲームオーバー処理
	public void GameOver (int getcoin)
	{
		Session.SetBoolean("ステージクリア", false);
		Session.SetInt("取得コイン", getcoin);
		StartCoroutine(FadeIn(Result));
	}
	
	private void UIInit ()
	{
		NGUIManager.Time = 0;
		NGUIManager.Coin = 0;
	}
	
	public void Result ()
	{
		if(アプリ種類 == Type.エディタ)
		{
			Application.LoadLevel("MapEditor");
		}
		else if(アプリ種類 == Type.ゲーム)
		{
			
			string stage = Session.GetString("プレイステージ").Replace("Stage",string.Empty);
			string clear = PlayerPrefs.GetString("クリアステージ",string.Empty);
			// The orb scene appears only for the first clear of a stage whose id ends in -4.
			// Replays and failures go to Result.
			if(!clear.Contains(stage) && stage.Split('-')[1] == "4" && Session.GetBoolean("ステージクリア",false)) {
				Application.LoadLevel("MagicOrb");
			}
			else {
				Application.LoadLevel("Result");
			}
		}
	}
	
	private IEnumerator FadeIn (Action action = null)
	{
		// Pause is cleared and time runs again so the fade and the scene change are not held by a paused state.
		PauseManager.Pause = false;
		Time.timeScale = 1.0f;
		fade.SetColor(0);
		fade.SetActive(true);
		Controller.ButtonActive &= ~ButtonType.AllButton;
		yield return null;
		float addtime = 0;
		float alpha = 0;
		float interval = 0.5f;
		// The music fades out over the same 0.5 s as the screen.
		AudioController.StopMusic(interval);
		while(addtime <= interval) {
			addtime += Time.deltaTime;
			alpha = Mathf.Lerp(0, 1, addtime/interval);
			fade.SetColor(alpha);
			yield return null;
		}
		fade.SetColor(1);
		yield return null;
		
		// The timer and coin display reset before the action loads the next scene.
		UIInit();
		
		if(action != null)
		{
			action();
			yield return null;
		}
	}
	
	private void showad ()
	{
		// バナー広告表示
		if(Singleton<AdManager>.Instance != null)
			Singleton<AdManager>.Instance.AdShowBanner();
	}
	
	void OnDestroy ()
	{
		StopCoroutine("GameStart");
		// Saving prefs here writes any pending changes when this manager is destroyed, such as on
		// a scene change.
		PlayerPrefs.Save();
	}
	public void OnStageSelect ()
	{
		StartCoroutine(
			FadeIn(
				()=>
				{
					if(アプリ種類 == Type.エディタ)
						Application.LoadLevel("MapEditor");
					else if(アプリ種類 == Type.ゲーム)
						Application.LoadLevel("StageSelect");
				}
			)
		);
	}
}
