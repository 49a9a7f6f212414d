/*
 * Runs the stage select scene. Awake reads saved progress from PlayerPrefs (tutorial flags,
 * cleared stages, coins) and fills the shop, hint and ranking panels. Start hooks the map
 * centering, shows ads and counts visits in Session to open the review prompt on every fifth
 * visit, then runs FadeOut, which calls StageInit and MapInit to unlock stages and place the
 * player marker. UI buttons call the public On handlers, which toggle panels and save purchases.
 * Picking a stage level stores it in Session and shows map.fade, whose completion callback
 * StageMoveAnimation loads the Game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

public class StageSelect : MonoBehaviour {
	[System.Flags]
	public enum ButtonType
	{
		決定 = 0,
		やめる = 1,
		はい = 2,
		いいえ = 3 
	}
	
	/// <summary>
	/// オン makes RankingSetData skip the network request and only wait about a second before showing
	/// the rows.
	/// </summary>
	public enum DebugType
	{
		オフ ,
		オン
	}

	/// <summary>
	/// Each headerN string only carries the inspector Header attribute placed on it.
	/// </summary>
	[Header("ステージセレクトのオブジェクト","UnityEditorからアタッチ")]
	public string header1;

	/// <summary>
	/// Base address for RankingSetData, which appends ?stage=&lt;StageName&gt;_&lt;StageLv&gt;.
	/// Empty skips the request.
	/// </summary>
	public string RankingURL;

	public string NameEntryURL;

	public DebugType デバッグモード;

	[Serializable]
	public class Common {
		public GameObject stage_select;
		public UILabel totalcoin;
		public tk2dSprite fade;
		public TextureOffset[] seas;
		public UIButton[] right_ui;
		public GameObject tutorial;
		public UISprite [] icon_frame;
	}
	public Common common;

	/// <summary>
	/// The setter keeps the backing field and the coin label in step, using "#,0" grouping, so
	/// 12345 shows as 12,345. It does not save to PlayerPrefs; OnWeaponBuyClick saves after
	/// changing it.
	/// </summary>
	public int TotalCoin {
		get {
			return totalcoin;
		}
		set {
			totalcoin = value;
			UILabelException.SetText(common.totalcoin,totalcoin,"#,0");
		}
	}

	
	[Header("ショップのオブジェクト","UnityEditorからアタッチ")]
	public string header2;

	/// <summary>
	/// buystop is a single confirmation row. AddShopChild moves it into the grid beside the clicked
	/// weapon and prefixes its name with that weapon's name while it is shown.
	/// </summary>
	[Serializable]
	public class ShopContents {
		public GameObject 	obj;
		
		[Serializable]
		public class Coins {
			public string 	name;
			public int 		coin;
			public UILabel	coin_label;
		}
		
		public Coins[] 	coins;
		
		public UISprite[] 	not_select;
		public UISprite 	buy_active;
		public UIGrid 		contents;

		public Transform 	buystop;
		public UILabel		label;

		Transform click_weapon;
		
		/// <summary>
		/// The setter finds the price by comparing the transform's name with each coins entry. If
		/// nothing matches, Coin keeps the previous weapon's price.
		/// </summary>
		public Transform ClickWeapon {
			get {
				return click_weapon;
			}
			set {
				click_weapon = value;
				for(int i = 0;i < coins.Length;i++)
					if(coins[i].name == click_weapon.name)
					{
						Coin = coins[i].coin;
						break;
					}
			}
		}

		public int Coin	{ get ;private set ; }
		
		/// <summary>
		/// SetBuyStopName prepends, so the base name must be restored between uses. Otherwise
		/// clicking weapon A and then B would give "BABuyStop".
		/// </summary>
		public void ClearBuyStopName() {
			buystop.name = "BuyStop";
		}

		public void SetBuyStopActive(bool active) {
			MyException.SetActive (buystop,active);
		}

		public bool ActiveBuyStop() {
			return buystop.gameObject.activeSelf;
		}

		public bool BuyStopNameContains(string name) {
			return buystop.name.Contains(name);
		}

		public void SetBuyStopName(string name) {
			buystop.name = name+buystop.name;		
		}

		public void SetCoinsLabel() {
			for(int i = 0;i < coins.Length;i++)
				UILabelException.SetText(coins[i].coin_label,coins[i].coin,"#,0");
		}
	}

	public ShopContents shop_contents;

	[Header("ヒントのオブジェクト","UnityEditorからアタッチ")]
	public string header3;


	[Serializable]
	public class Hint {
		[Serializable]
		public class HintButton {
			public UIButton obj;
			public UILabel label;
			public UISprite arrow;
		}

		public HintButton tutorial2;


		/// <summary>
		/// A disabled button also has its label and arrow greyed out.
		/// </summary>
		public void HintButtonSetActive(bool active) {
			tutorial2.obj.isEnabled = active;
			tutorial2.label.color = active ? Color.white : Color.gray;
			tutorial2.arrow.color = active ? Color.white : Color.gray;
		}
	}

	public GameObject  hint_contents;
	public Hint hint;


	[Header("マップのオブジェクト","UnityEditorからアタッチ")]
	public string header4;

	[Serializable]
	public class Map {
		[Serializable]
		public class Button {
			public UIButton button;
			public UISprite arrow;
			public UILabel label;

			public void SetActive(bool active) {
				button.isEnabled = active;
				arrow.color 	 = active ? Color.white : Color.gray;
				label.color 	 = active ? Color.white : Color.gray;
			}
		}
		
		[Serializable]
		public class Stage {
			public UIButton 				arrow;
			public GameObject 				disable;
			public tk2dSpriteAnimator 			effect;

			/// <summary>
			/// Hides the locked overlay's renderer, shows the arrow and plays the overlay's
			/// animation. Does nothing unless both disable and arrow are set.
			/// </summary>
			public void OnActive() {
				if (disable != null && arrow != null) {
					disable.renderer.enabled = false;
					arrow.gameObject.SetActive (true);
					disable.animation.Play ();
				}
			}

			/// <summary>
			/// Shows the appear effect. AnimationCompleted hides it again when its "ステージ出現" clip
			/// ends.
			/// </summary>
			public void OnAnimaton() {
				if(effect != null){
					MyException.SetActive(effect,true);
				}
			}
		}
		
		public GameObject  		obj;
		public UIPanel 			panel;
		public UICenterOnChild 	center;
		public Transform[] 		contents;
		
		public tk2dSpriteAnimator fade;

		public GameObject   	stage_contents;
		public UIButton[]		arrow;
		public UIButton[]		stagelv;
		public UILabel 			map_name;
		public string[]			名前;
		
		public Animation[] 		startanimation;
		
		public Button[]  		button;
		public Stage[] 			stage;

		/// <summary>
		/// Selects the centered map half: false means contents[0], true means contents[1]. It is
		/// flipped rather than set, and OnStageLv saves it to Session as マップ移動.
		/// </summary>
		public bool Move {get;set;}
		/// <summary>
		/// Set by OnStage. Together with StageLv it forms the Session play stage and the ranking
		/// query.
		/// </summary>
		public string StageName {get;set;}
		public string StageLv {get;set;}

		public Transform player;

		public GameObject update_window;
	}

	public Map map;
	
	[Header("ランキングのオブジェクト","UnityEditorからアタッチ")]
	public string header5;

	[Serializable]
	public class Ranking {
		public List<RankData> data {get;private set;}
		public GameObject  obj;							//ランキング画面
		public Transform  ranking_obj;					//ランキングテンプレート親
		public GameObject entry_obj;					//名前登録
		public GameObject entry_input;					//名前入力
		public GameObject entry_show;					//名前表示

		public ButtonType flags;


		/// <summary>
		/// Collects RankData from ranking_obj's children ordered by name as strings, so row i of
		/// the server lists goes to the i-th name in that order. Names 1..10 would put 10 second.
		/// Awake calls this before any RankingSetData can run.
		/// </summary>
		public void Init() {
			data = new List<RankData>();
			foreach(Transform child in ranking_obj.Cast<Transform>().OrderBy(t=>t.name))
			{
				data.Add(child.GetComponent<RankData>());
			}
		}

		public bool activeSelf {
				get {
					return obj.activeSelf;
				}
		}
		
		/// <summary>
		/// Closing plays the cancel sound and flips ranking_obj back. RankingSetData flips it on
		/// after each load, so the two toggles stay paired.
		/// </summary>
		public void ActiveSwitch() {
			obj.SetActive(!obj.activeSelf);
			if(!activeSelf)
			{
				AudioController.Play("キャンセル",0.7f);
				ContentsActiveSwitch();
			}
		}

		public void ContentsActiveSwitch() {
			MyException.SetActive(ranking_obj,!ranking_obj.gameObject.activeSelf);
		}

	}

	public Ranking ranking;

	[Header("レビューのオブジェクト","UnityEditorからアタッチ")]
	public string header6;

	[Serializable]
	public class Review {
		public GameObject obj;
		/// <summary>
		/// Set when the review link is opened; OnApplicationPause reads it when the app resumes.
		/// </summary>
		public bool tap;
		public UIButton[] button;
		public void ActiveSwitch() {
			obj.SetActive(!obj.activeSelf);
		}
	}
	
	public Review review;

	/// <summary>
	/// Comma-separated stage-level codes such as "01-4", read once in Awake.
	/// </summary>
	string cleared_stage;
	float se_length;

	int interstitial_interval;

	int viewcount;

	/// <summary>
	/// Marks that the app went to the background, so the resume branch runs only after a real
	/// pause.
	/// </summary>
	bool pause;
	int totalcoin;

	/// <summary>
	/// The tutorial checks run first. The Tutorial2 load requested the first time 01-4 is cleared
	/// does not stop this method, so the rest still runs. Hooking map.fade here is what lets
	/// OnStageLv's fade lead to StageMove.
	/// </summary>
	void Awake() {
		interstitial_interval = PlayerPrefs.GetInt("inter_interval",5);

		// The flag is saved before the tutorial opens, so it appears only on the first visit.
		if(PlayerPrefs.GetInt("セレクトチュートリアル",0) == 0) {
			PlayerPrefs.SetInt("セレクトチュートリアル",1);
			OnTutorial();
		}

		cleared_stage = PlayerPrefs.GetString("クリアステージ",string.Empty);
		// Contains searches the whole string, so "01-4" anywhere in the list counts.
		if(cleared_stage.Contains("01-4") && PlayerPrefs.GetInt("チュートリアル2",0) == 0) {
			PlayerPrefs.SetInt("チュートリアル2",1);
			Application.LoadLevel("Tutorial2");
		}

		map.fade.AnimationCompleted = StageMoveAnimation;

		TotalCoin = PlayerPrefs.GetInt("総コイン",0);
		ShopInit();
		HintInit();
		RankingInit();
	}
	
	/// <summary>
	/// The Session counter is incremented and then reread. A stored 4 becomes 5, and 5 % 5 == 0
	/// calls ReviewShow, so the prompt comes on visits 5, 10 and so on.
	/// </summary>
	void Start() {
		map.center.onFinished = MapMoved;
		if(PlayerPrefs.GetInt("セレクトチュートリアル",0) == 1 && AdManager.Instance != null)
			AdManager.Instance.AdShowIcon();
		InterstitialShow();
		viewcount = Session.GetInt("ステージセレクト表示",0);
		Session.SetInt("ステージセレクト表示",viewcount+1);
		viewcount = Session.GetInt("ステージセレクト表示");
		if(viewcount % 5 == 0)
			ReviewShow();
		StartCoroutine("FadeOut");
	}

	/// <summary>
	/// On return from the background, for example after OnReview opened the store page, coins are
	/// reloaded from PlayerPrefs. If the review link was tapped and the prompt is not yet marked,
	/// it is marked shown and toggled closed.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus){
			if(!pause)
				pause = true;
		}else{
			if(pause)
			{
				TotalCoin = PlayerPrefs.GetInt("総コイン",0);
				pause = false;
				if(review.tap && PlayerPrefs.GetInt("レビュー表示") == 0) {
					review.tap = false;
					PlayerPrefs.SetInt("レビュー表示",1);
					review.ActiveSwitch();
				}
			}
		}
	}



	/// <summary>
	/// Callers pass a panel's activeSelf before toggling it. Opening a panel (false) hides the icon
	/// frames and ad icons, and closing it (true) shows them again.
	/// </summary>
	void IconActive(bool active) {
		if(!active)
		{
			for(int i = 0;i < common.icon_frame.Length;i++)
				common.icon_frame[i].enabled = false;
			if(AdManager.Instance != null)
				AdManager.Instance.IconHide();
		}
		else
		{
			for(int i = 0;i < common.icon_frame.Length;i++)
				common.icon_frame[i].enabled = true;
			if(AdManager.Instance != null)
				AdManager.Instance.IconShow();
		}
	}

	void InterstitialShow() {
		if(AdManager.Instance != null)
		{
			AdManager.Instance.InterstitialShow();
			AdManager.Instance.AdShowBanner();
		}
	}

	/// <summary>
	/// Opens the prompt only while レビュー表示 is still 0.
	/// </summary>
	void ReviewShow() {
		if(PlayerPrefs.GetInt("レビュー表示",0) == 0)
			review.ActiveSwitch();
	}

	/// <summary>
	/// Disabling the buttons stops repeat taps. review.tap lets OnApplicationPause close the prompt
	/// when the player comes back.
	/// </summary>
	public void OnReview() {
		for(int i = 0;i < review.button.Length;i++)
			review.button[i].isEnabled = false;
		review.tap = true;
		Application.OpenURL(PlayerPrefs.GetString("reviewurl",string.Empty));
	}

	/// <summary>
	/// Marks the prompt as done for good. OnReviewHide only closes it, so it can return on a later
	/// fifth visit.
	/// </summary>
	public void OnReviewQuit() {
		PlayerPrefs.SetInt("レビュー表示",1);
		review.ActiveSwitch();
	}

	public void OnReviewHide() {
		review.ActiveSwitch();
	}

	/// <summary>
	/// The ad icon is requested only when the tutorial is being opened.
	/// </summary>
	public void OnTutorial() {
		if(!common.tutorial.activeSelf)
		{
			if(AdManager.Instance != null)
				AdManager.Instance.AdShowIcon();
		}
		common.tutorial.SetActive(!common.tutorial.activeSelf);
	}

	/// <summary>
	/// Ramps common.fade alpha from 0 to 1 over 0.5 s. The loop runs while addtime ≤ 0.5, so the
	/// last ratio can exceed 1, which Lerp clamps, and alpha is then set to exactly 1.
	/// </summary>
	IEnumerator FadeIn() {
		MyException.SetColor(common.fade,Color.black,0f);
		MyException.SetActive(common.fade,true);
		float addtime = 0;
		float alpha = 0f;
		float interval = 0.5f;
		
		while(interval >= addtime) {
			addtime += Time.deltaTime;
			alpha = Mathf.Lerp(0f,1f,addtime/interval);
			MyException.SetColor(common.fade,alpha);
			yield return null;
		}
		
		MyException.SetColor(common.fade,1f);
		yield return null;
	}
	
	/// <summary>
	/// The reverse ramp, 1 to 0, then hides the overlay. After 0.1 s it runs StageInit and, a frame
	/// later, MapInit. MapInit reads the クリアマップ番号_ flags that StageInit saves for newly opened
	/// stages.
	/// </summary>
	IEnumerator FadeOut() {
		AudioController.PlayMusic ("マップ");

		MyException.SetColor(common.fade,Color.black,1f);
		MyException.SetActive(common.fade,true);
		float addtime = 0;
		float alpha = 0f;
		float interval = 0.5f;
		while(interval >= addtime) {
			addtime += Time.deltaTime;
			alpha = Mathf.Lerp(1f,0f,addtime/interval);
			MyException.SetColor(common.fade,alpha);
			yield return null;
		}
		
		MyException.SetColor(common.fade,0f);
		MyException.SetActive(common.fade,false);

		yield return new WaitForSeconds(0.1f);

		StageInit ();
		
		yield return null;
		
		MapInit ();
		
		yield return null;
	}

	/// <summary>
	/// Each grid child whose 武器&lt;name&gt; key is 解放 is hidden and moved to the grid's parent, so
	/// Reposition closes the gap and unlocked weapons leave the shop list.
	/// </summary>
	void ShopInit() {
		shop_contents.SetCoinsLabel ();

		var childs = shop_contents.contents.GetChildList ();
		for(int i = 0;i < childs.Count;i++) {
			if(PlayerPrefs.GetString ("武器" + childs [i].name, "非解放") == "解放")
			{
				MyException.SetActive(childs[i],false);
				childs[i].parent = shop_contents.contents.transform.parent;
				shop_contents.contents.Reposition();
			}
		}
	}

	void HintInit() {
		if (PlayerPrefs.GetInt ("チュートリアル2", 0) == 0) {
			hint.HintButtonSetActive (false);
		}
	}

	void RankingInit() {
		ranking.Init ();
	}
	
	/// <summary>
	/// Reads the play stage from Session (default Stage01-1); "Stage03-2" gives "03", which parses
	/// to 3. Stages from 4 up sit on the second map half, so Move is flipped from its starting
	/// false and the view centers on contents[1].
	/// </summary>
	void MapInit() {
		string stage = Session.GetString ("プレイステージ", "Stage01-1").Replace ("Stage", string.Empty).Split('-')[0];

		int stagenum = 0;
		if (int.TryParse (stage, out stagenum)) {
			if (stagenum >= 4) {
				map.Move = !map.Move;
				map.center.CenterOn (map.contents [map.Move ? 1 : 0]);
			}
		}
		
		// The player marker goes to the stage whose arrow name without "Stage" equals that string,
		// e.g. arrow "Stage03" for "03".
		for (int i = 1; i < map.stage.Length; i++) {	
			if (map.stage [i].arrow.name.Replace ("Stage", string.Empty) == stage) {
				map.player.parent = map.stage[i].disable.transform;
				map.player.localPosition = Vector3.back * 0.5f;
			}

			// Keys use two digits, e.g. index 3 reads クリアマップ番号_03. Stages saved as opened are
			// reactivated without the unlock effect.
			if (PlayerPrefs.GetInt ("クリアマップ番号_" + i.ToString ("d2"), 0) == 1) {
				map.stage [i].OnActive ();
				map.stage [i].effect.AnimationCompleted = AnimationCompleted;
			}
		}
	}
		
	/// <summary>
	/// clear_stage starts at 1 and gains one for each cleared "-4" entry that matches a stage arrow
	/// name. Stage i (from 1) opens when clear_stage &gt; i, so two matches give 3 and open indexes
	/// 1 and 2; the rest get their arrow buttons disabled.
	/// </summary>
	void StageInit() {
		int clear_stage = 1;
		if(!string.IsNullOrEmpty(cleared_stage))
		{
			string[] array = cleared_stage.Split(',');
			
			for(int i = 0; i < map.arrow.Length;i++)
			{
				for(int j = 0; j < array.Length;j++)
				{
					if((map.stage[i].arrow.name.Replace("Stage",string.Empty) + "-4") == array[j])
						clear_stage++;
				}
			}
		}

		for(int i = 0;i < map.startanimation.Length;i++)
			map.startanimation[i].Play ();
		
		for(int i = 1;i < map.stage.Length;i++)
		{
			if(clear_stage > i) {
				map.stage[i].OnActive ();
				map.stage[i].effect.AnimationCompleted = AnimationCompleted;

				// The saved flag marks the first unlock, so the 解放 sound and appear effect play
				// only once.
				if(PlayerPrefs.GetInt ("クリアマップ番号_" + i.ToString("d2"),0) == 0)
				{
					PlayerPrefs.SetInt("クリアマップ番号_" + i.ToString("d2"),1);
					AudioController.Play ("解放");
					map.stage[i].OnAnimaton();
				}
			}
			else {
				map.arrow[i].isEnabled = false;
			}
		}
	}

	void AnimationCompleted (tk2dSpriteAnimator animator,tk2dSpriteAnimationClip clip) {
		if(clip.name == "ステージ出現")
		{
			MyException.SetActive(animator,false);
		}
	}

	/// <summary>
	/// Requests e.g. RankingURL?stage=Stage02_3. The reply is read as three &amp;-separated
	/// key=value parts holding comma lists of names, times in seconds and rank codes, indexed in
	/// step with ranking.data.
	/// </summary>
	IEnumerator RankingSetData() {
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		yield return null;

		if(デバッグモード == DebugType.オフ && !string.IsNullOrEmpty(RankingURL))
		{
			StringBuilder path = new StringBuilder();
			path.Append(RankingURL);
			path.Append("?stage=");
			path.Append(map.StageName);
			path.Append("_");
			path.Append(map.StageLv);

			yield return null;
			using (WWW www = new WWW(path.ToString().TrimEnd(new char[]{' ','\n'}))) {
				yield return www;
				if(www.isDone && string.IsNullOrEmpty(www.error))
				{
					string[] ranking_data = www.text.Split('&');
					string[] _name = ranking_data[0].Split('=')[1].Split(',');
					string[] _time = ranking_data[1].Split('=')[1].Split(',');
					string[] _rank = ranking_data[2].Split('=')[1].Split(',');
					for(int i = 0;i < ranking.data.Count;i++)
					{
						ranking.data[i].name.text = _name[i];
						StringBuilder time = new StringBuilder();
						int time_i = 0;
						if(int.TryParse(_time[i],out time_i))
						{
							// Seconds become mm:ss, so 135 gives 02:15. A zero or unparseable time
							// leaves time_i at 0 and shows --:--.
							int minute = time_i / 60;
							int sec = time_i % 60 == 0 ? 0 : time_i % 60;
							time.Append(minute.ToString("d2"));
							time.Append(":");
							time.Append(sec.ToString("d2"));
						}	
						ranking.data[i].clear_time.text = time_i == 0 ? "--:--" : time.ToString();
						string rank = string.Empty;
						// Codes 1 to 5 map to D, C, B, A and S; anything else shows "-".
						if(_rank[i] == "1")
							rank = "D";
						else if(_rank[i] == "2")
							rank = "C";
						else if(_rank[i] == "3")
							rank = "B";
						else if(_rank[i] == "4")
							rank = "A";
						else if(_rank[i] == "5")
							rank = "S";
						else
							rank = "-";
						ranking.data[i].rank.text = rank;						
					}
				}
				else
				{
					Debug.LogWarning("エラー : " + www.error);
				}
			}
			yield return null;
		}
		else
		{
			if(デバッグモード == DebugType.オフ)
				Debug.LogWarning("パスが未入力ではありませんか？");
			float addtime = 0;
			float interval = 1f;
			while(addtime <= interval) {
				addtime += Time.deltaTime;
				yield return null;
			}
		}

		// Runs after both branches, including a failed request, so the rows are revealed every
		// time.
		ranking.ContentsActiveSwitch();
		yield return null;
	}

	/// <summary>
	/// When the shop closes, the cancel sound plays and any open confirmation row is put back
	/// before the toggle.
	/// </summary>
	public void OnShop() {
		IconActive(shop_contents.obj.activeSelf);
		if(shop_contents.obj.activeSelf)
		{
			AudioController.Play("キャンセル",0.7f);
			ShopChildRemove();
		}
		shop_contents.obj.SetActive (!shop_contents.obj.activeSelf);
	}

	public void OnWeaponClick(UIButton contents) {
		shop_contents.ClickWeapon = contents.transform;//ボタンに割り振られたオブジェクト
		AddShopChild ();
	}

	/// <summary>
	/// Runs only while no confirmation is open, so another weapon can be picked only after
	/// cancelling. buy_active is shown when coins fall short, e.g. 300 against a price of 500. Each
	/// not_select sprite whose name lacks the clicked weapon's name is enabled.
	/// </summary>
	void AddShopChild () {
		if (!shop_contents.ActiveBuyStop()) {
			if(TotalCoin >= shop_contents.Coin)
				shop_contents.buy_active.enabled = false;
			else
				shop_contents.buy_active.enabled = true;
			for(int i = 0;i < shop_contents.not_select.Length;i++)
				if(!shop_contents.not_select[i].name.Contains(shop_contents.ClickWeapon.name))
					shop_contents.not_select[i].enabled = true;

			shop_contents.SetBuyStopName (shop_contents.ClickWeapon.name); 
			shop_contents.buystop.position = shop_contents.ClickWeapon.position;
			shop_contents.buystop.parent = shop_contents.contents.transform;
			shop_contents.buystop.localScale = Vector3.one;
			// Invoke finds RePosition by its name string, so renaming that method breaks this
			// delayed layout.
			Invoke("RePosition",0.01f);
			shop_contents.SetBuyStopActive(true);
		}
	}
	public void RePosition() {
		shop_contents.contents.Reposition();
	}
	
	/// <summary>
	/// Finds the clicked weapon in the grid, deducts its price, saves coins and the 武器 unlock,
	/// records it in Session as 武器購入 and moves it out of the grid. The second loop also unlocks and
	/// removes every earlier grid child still locked, so buying the third item unlocks the first
	/// two. If nothing matches, bought_index stays 0 and no extra unlocks happen.
	/// </summary>
	public void OnWeaponBuyClick() {
		var childs = shop_contents.contents.GetChildList ();
		int bought_index = 0;
		for (int i = 0; i < childs.Count; i++) {
						if (childs [i].name == shop_contents.ClickWeapon.name) {
								shop_contents.label.text = "まいど！絶対に装備しちゃいけないよ";
								TotalCoin -= shop_contents.Coin;
								PlayerPrefs.SetInt ("総コイン", totalcoin);
								PlayerPrefs.SetString ("武器" + childs [i].name, "解放");
				Session.SetString("武器購入",childs [i].name);
								MyException.SetActive (childs [i], false);
								childs [i].parent = shop_contents.contents.transform.parent;
								shop_contents.contents.Reposition ();
								bought_index = i;
								break;
						}
				}
		for (int i = 0; i < childs.Count; i++) {
						if (i < bought_index && PlayerPrefs.GetString ("武器" + childs [i].name, "非解放") == "非解放") {
								PlayerPrefs.SetString ("武器" + childs [i].name, "解放");
								MyException.SetActive (childs [i], false);
								childs [i].parent = shop_contents.contents.transform.parent;
								shop_contents.contents.Reposition ();
						}
				}
		ShopChildRemove ();

		AppliDataTransmission.DataTransmission (DataType.武器所持ユーザーカウント, true);
	}
	
	public void OnWeaponStopClick() {
		ShopChildRemove ();
	}
	
	/// <summary>
	/// Reverses AddShopChild: resets the name, hides the row, moves it out of the grid, lays the
	/// grid out again and clears every not_select sprite.
	/// </summary>
	void ShopChildRemove() {
		if (shop_contents.ActiveBuyStop()) {
			shop_contents.ClearBuyStopName();
			shop_contents.SetBuyStopActive(false);
			shop_contents.buystop.parent = shop_contents.contents.transform.parent;
			shop_contents.contents.Reposition ();

			for(int i = 0;i < shop_contents.not_select.Length;i++)
				shop_contents.not_select[i].enabled = false;
		}
	}

	public void OnHint() {
		IconActive(hint_contents.activeSelf);
		if(hint_contents.activeSelf)
			AudioController.Play("キャンセル",0.7f);
		hint_contents.SetActive (!hint_contents.activeSelf);
	}

	/// <summary>
	/// Sets the Session ヒントボタン flag before the prologue loads.
	/// </summary>
	public void OnPrologue() {
		Session.SetInt ("ヒントボタン", 1);
		StartCoroutine ("LaodPrologue");
	}
	
	/// <summary>
	/// The same 0.5 s fade to black as FadeIn, then the Prologue scene loads. LaodTutorial1 and
	/// LaodTutorial2 below follow this pattern.
	/// </summary>
	IEnumerator LaodPrologue() {
		
		MyException.SetColor (common.fade, Color.black, 0f);
		MyException.SetActive (common.fade, true);
		float addtime = 0;
		float alpha = 0f;
		float interval = 0.5f;
		
		while(interval >= addtime) {
			addtime += Time.deltaTime;
			alpha = Mathf.Lerp(0f,1f,addtime/interval);
			MyException.SetColor(common.fade,alpha);
			yield return null;
		}
		
		MyException.SetColor (common.fade, 1f);
		
		Application.LoadLevel ("Prologue");
		
		yield return null;
		
	}
	
	public void OnTutorial1() {
		StartCoroutine ("LaodTutorial1");
	}
	
	IEnumerator LaodTutorial1() {
		
		MyException.SetColor (common.fade, Color.black, 0f);
		MyException.SetActive (common.fade, true);
		float addtime = 0;
		float alpha = 0f;
		float interval = 0.5f;
		
		while(interval >= addtime) {
			addtime += Time.deltaTime;
			alpha = Mathf.Lerp(0f,1f,addtime/interval);
			MyException.SetColor(common.fade,alpha);
			yield return null;
		}
		
		MyException.SetColor (common.fade, 1f);
		
		Application.LoadLevel ("Tutorial1");
		
		yield return null;
		
	}
	
	public void OnTutorial2() {
		StartCoroutine ("LaodTutorial2");
	}
	
	IEnumerator LaodTutorial2() {
		
		MyException.SetColor (common.fade, Color.black, 0f);
		MyException.SetActive (common.fade, true);
		float addtime = 0;
		float alpha = 0f;
		float interval = 0.5f;
		
		while(interval >= addtime) {
			addtime += Time.deltaTime;
			alpha = Mathf.Lerp(0f,1f,addtime/interval);
			MyException.SetColor(common.fade,alpha);
			yield return null;
		}
		
		MyException.SetColor (common.fade, 1f);
		
		Application.LoadLevel ("Tutorial2");
		
		yield return null;
		
	}

	
	/// <summary>
	/// The map panel, sea loops and right-side buttons are turned off during the slide. MapMoved,
	/// set as center.onFinished in Start, turns them back on.
	/// </summary>
	public void OnBridgeArrow() {
		map.panel.enabled = false;

		for(int i = 0;i < common.seas.Length;i++)
			common.seas[i].loop = false;

		for(int i = 0;i < common.right_ui.Length;i++)
			common.right_ui[i].isEnabled = false;

		map.Move = !map.Move;
		map.center.CenterOn (map.contents [map.Move ? 1 : 0]);
	}

	void MapMoved() {
		map.panel.enabled = true;

		for(int i = 0;i < common.seas.Length;i++)
			common.seas[i].loop = true;

		for(int i = 0;i < common.right_ui.Length;i++)
			common.right_ui[i].isEnabled = true;
	}

	public void OnUpDateTextWindow(){
		map.update_window.SetActive (true);
		map.update_window.transform.parent.animation.Play ();
	}
	
	/// <summary>
	/// Finds the cleared level of this stage in cleared_stage. For "Stage02" with "02-3", clear_lv
	/// becomes 3 and level buttons 0 to 2 are enabled. If there is no entry, clear_lv stays 0 and
	/// every button is disabled. If a stage appears more than once, the last entry wins.
	/// </summary>
	public void OnStage(string stage_name) {
		string strsplit = stage_name.Replace ("Stage", string.Empty);
		string[] array = cleared_stage.Split(',');
		int clear_lv = 0;
		
		for(int i = 0; i < array.Length;i++)
		{
			string arraysplit = array[i].Split('-')[0];
			
			if(strsplit == arraysplit)
			{
				string lvsplit = array[i].Split('-')[1];
				int.TryParse(lvsplit,out clear_lv);
			}						
		}
		
		for(int i = 0;i < map.button.Length;i++)
		{
			if(clear_lv > i)
			{
				map.button[i].SetActive(true);
			}
			else{
				map.button[i].SetActive(false);
			}
		}
		
		int strsplit_num = 0;
		if(int.TryParse(strsplit,out strsplit_num))
		{
			// The stage number picks the map name at number-1, so "02" uses 名前[1].
			map.map_name.text = map.名前[strsplit_num - 1];
		}
				
		if(map.stage_contents.activeSelf)
		{
			AudioController.Play("キャンセル",0.7f);
		}
		
		// Gets the state from before the toggle, like the other panels.
		IconActive(map.stage_contents.activeSelf);
		map.StageName = stage_name;
		map.stage_contents.SetActive(!map.stage_contents.activeSelf);
	}
	
	/// <summary>
	/// Saves e.g. Stage02-3 as the play stage, which MapInit parses later. ステージLv holds the level
	/// minus one, so "3" stores 2. Showing map.fade leads to StageMove through the completion
	/// callback set in Awake.
	/// </summary>
	public void OnStageLv(string stage_lv) {
		if(AdManager.Instance != null)
			AdManager.Instance.AdHideIcon();
		map.StageLv = stage_lv;
		Session.SetString ("プレイステージ", map.StageName + "-" + map.StageLv);
		Session.SetBoolean ("マップ移動", map.Move);
		int stage_lv_int = 0;
		if (int.TryParse (stage_lv, out stage_lv_int)) {
						Session.SetInt ("ステージLv", stage_lv_int - 1);
				}
		AudioController.StopMusic ();
		se_length = AudioController.Play("ステージ突入").clipLength;
		MyException.SetActive(map.fade,true);

		AppliDataTransmission.DataTransmission (DataType.ステージ別プレイカウント, true);
	}

	void StageMoveAnimation (tk2dSpriteAnimator animator,tk2dSpriteAnimationClip clip) {
		StartCoroutine ("StageMove");
	}

	/// <summary>
	/// Holds the black overlay for 0.5 s before the Game scene loads.
	/// </summary>
	IEnumerator StageMove() {
		MyException.SetColor (common.fade, 1f);
		MyException.SetActive (common.fade, true);
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel("Game");
		yield return null;
	}
	
	/// <summary>
	/// The default name means none is registered yet, so the entry dialog opens first. NameEntry
	/// then continues on to the ranking.
	/// </summary>
	public void OnRanking(string stage_lv) {
		map.StageLv = stage_lv;
		if(PlayerPrefs.GetString("username","名もなき魔王") == "名もなき魔王")
		{
			ranking.entry_obj.SetActive(true);
		}
		else
		{
			ranking.ActiveSwitch();
			if(ranking.activeSelf)
				StartCoroutine("RankingSetData");
		}
	}
	
	/// <summary>
	/// Two steps: the first press confirms the input, turning an empty value into the default name,
	/// and switches to the display view. The second press saves the name and opens the ranking.
	/// </summary>
	public void OnEntry(UIInput input) {
		if(!ranking.entry_show.activeSelf)
		{
			if(string.IsNullOrEmpty(input.value))
				input.value = "名もなき魔王";
			ranking.entry_show.SetActive(true);
			ranking.entry_input.SetActive(false);
		}
		else
		{
			PlayerPrefs.SetString("username",input.value);
			NameEntry();
		}
	}
	
	void NameEntry() {
		ranking.entry_show.SetActive(false);
		ranking.entry_input.SetActive(true);
		ranking.entry_obj.SetActive(false);
		ranking.ActiveSwitch();
		if(ranking.activeSelf)
			StartCoroutine("RankingSetData");
	}
	
	/// <summary>
	/// From the input step this clears the text and closes the dialog. From the confirm step it
	/// clears the text and returns to input.
	/// </summary>
	public void OnEntryCancel(UIInput input) {
		if(!ranking.entry_show.activeSelf)
		{
			input.value = string.Empty;
			ranking.entry_obj.SetActive(false);
		}
		else
		{	
			input.value = string.Empty;
			ranking.entry_show.SetActive(false);
			ranking.entry_input.SetActive(true);			
		}	
	}
}
