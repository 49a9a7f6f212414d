/*
 * Chooses, in Awake, which network backs the icon, banner and big-banner ad slots and sets each
 * one up, then gives scenes public methods to show and hide them. Awake stores display density
 * data in PlayerPrefs, reads the "adEnable" pref into AdFlg and calls AdControllStart. A slot is
 * set up only when its inspector switch, AdFlg and a placeholder object in the scene all hold.
 * Controllers cache the chosen components in fields that later calls pick by the same mode
 * strings. A tap on the MoreApp object opens an offer wall chosen by the "WallMode" pref.
 */
using UnityEngine;

public class AdManager : Singleton<AdManager>
{
	//広告の取得エラーをデバック表示
	public bool DebugMode = false;
	
	public bool IconControll = false; //アイコン広告をオンかオフ
	public bool BannerControll = false; //バナー広告をオンかオフ
	public bool BigBannerControll = false;//ビックバナーアドをオンかオフ
	
	public string TargetIconBaseName;	//アイコン広告の出現位置を指定する画像名
	public string TargetBannerBaseName;//バナとビックバナの出現位置を指定する画像名
	public string TargetBigBannerBaseName;
	
	private GameObject MoreAppBtn;
	
	private GameObject TargetIconBase;
	private GameObject TargetBannerBase;
	private GameObject TargetBigBannerBase;

	AndroidJavaClass plugin;
	
	//Iconオブジェクト
	AdWebViewIcon		adwebviewicon;
	NendAdIcon			nendadicon;
	NendAdIcon nendadicon2;
	NendAdIcon nendadicon3;
	
	//Bannerオブジェクト
	NendAdBanner			nendadbanner;
	NendAdBanner			nendadbanner2;
	NendAdBanner nendmiddlebanner;
	
	//BigBannerオブジェクト
	NendAdBanner nendbigbanner;
	ImobileSdkAdPlugin imobileadbigbanner;
	
	AdImobileIcon adimobileicon;
	ImobileSdkAdPlugin imobileadbanner;
	
	AdsImobile adsimobile;
	AdWebViewBanner adwebviewbanner;
	AdWebViewBanner adwebviewfeverbanner;
	AdWebViewBanner adwebviewbigbanner;
	
	/// <summary>
	/// AdFlg is true only when the "adEnable" pref reads exactly "adon"; the OnFlg fields record
	/// which slots AdControllStart actually set up.
	/// </summary>
	bool AdFlg;
	bool IconOnFlg;
	bool BannerOnFlg;
	bool BigBannerOnFlg;
	
	/// <summary>
	/// Mode strings are read from PlayerPrefs in AdControllStart; the show, hide and scene-move
	/// methods switch on them, and any value outside the handled cases does nothing.
	/// </summary>
	string BannerMode;
	string TitleBannerMode;
	string ResultBannerMode;
	string BigBannerMode;
	string IconadMode;
	
	string bannerpos;

	void Awake ()
	{
	//ディスプレイ情報をプレファレンスにセット
		if (!PlayerPrefs.HasKey ("Dpi")) {

			GetDispInfo ();
		}
		
	//広告のオンオフチェック
		if (PlayerPrefs.GetString ("adEnable") == "adon") {
            AdFlg = true;
		}else 
            AdFlg = false;

	//【GameObject.Find("MoreApp")】はCommonGameObjectPrefabに入れてある	
		if(!AdFlg && GameObject.Find("MoreApp")){
			MoreAppBtn = GameObject.Find("MoreApp");
			MoreAppBtn.SetActive(false);
		}
	// **** アイコン広告コントローラー *******//
		AdControllStart ();
	}
	//**************************//
	// ★ 広告コントローラー　★//
	//*************************//
	void AdControllStart ()
	{	
		
		//【IconControll】は【true】か【false】でタイトル毎に変更する
			
		//【バナー広告】オンオフはPrefで管理する
		
		//******************//
		//★ アイコン広告 ★//
		//******************//
		if (IconControll && AdFlg) {
			
			IconadMode = PlayerPrefs.GetString ("IconadMode");
			
			// The slot is set up only when the scene contains the AdNendIcon placeholder; without
			// it IconadMode is read but no icon component is cached.
			if (GameObject.Find ("AdNendIcon") != null) {
			IconOnFlg = true;			
			IconController();
				
			}
		}
		
		//****************//
		//★ Bバナ広告 ★//
		//****************//
		bannerpos = PlayerPrefs.GetString("BannerPos");
		if (BannerControll && AdFlg) {
			BannerMode = PlayerPrefs.GetString ("BannerMode");
			TitleBannerMode = PlayerPrefs.GetString ("TitleBannerMode");
			ResultBannerMode = PlayerPrefs.GetString ("ResultBannerMode");
			// Banner setup also needs a NendAdBanner object in the scene; TitleBannerMode and
			// ResultBannerMode are read here but are only logged later.
			if (GameObject.Find ("NendAdBanner") != null) {
				BannerOnFlg = true;
				BannerController();
			}
		}
		
		//****************//
		//★ビックバナー広告★//
		//****************//
		if (BigBannerControll && AdFlg) {
			BigBannerMode = PlayerPrefs.GetString ("BigBannerMode");
			if (GameObject.Find ("AdNendBigBanner") != null) {
				BigBannerOnFlg = true;
				BigBannerController();
			}
		
		}
	}
	// Use this for initialization
	//***************//
	//★ Startコントローラー　★//
	//***************//
	void Start ()		
	{
		plugin = new AndroidJavaClass("com.app.supp.shinrun.AdcropsCustomizeDemoActivity");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only the first touch is checked, and only on the frame it lifts, so a drag that ends on
		// MoreApp also counts.
		if (Input.touchCount != 0) {
			
			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				RaycastHit result;
				// The ray hits 3D colliders only, so the MoreApp object needs one; the hit
				// object's name, not its tag, selects the action.
				if (Physics.Raycast (ray, out result, float.PositiveInfinity)) {
					if (result.transform != null) {
						switch (result.transform.name) {
						case "MoreApp":
						Debug.Log("MoreApp == ON");
							MoreApp ();
							break;
						default:
							break;
						}
					}
				}
			}
		}
	}
	
	//***************//
	// ★ Morebutton　★//
	//***************//
	public void MoreApp ()
	{
		// The wall is picked on each tap from the "WallMode" pref; an unmatched or missing value
		// does nothing.
		switch (PlayerPrefs.GetString ("WallMode")) {
				
				
		case "gamefeat":
				//※Android向け実装ゲームフィート
			AndroidJavaClass GFCls = new AndroidJavaClass("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
			AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			GFCls.CallStatic ("show", activity);
			break;
				
		case "imobile":
			// Looks up the ImobileWall object on every tap, so the scene must contain it with an
			// AdsImobile component.
			adsimobile = GameObject.Find ("ImobileWall").GetComponent<AdsImobile> ();
			adsimobile.Disp ();
				Debug.Log("AdManager__Imobile==wall==ON");
			break;
		case "adcrops":
				AndroidJavaClass AcCls =new AndroidJavaClass("com.app.supp.shinrun.AdcropsCustomizeDemoActivity");
				AcCls.CallStatic("adcrops");
			break;
		case "appp":
				AndroidJavaClass AppCls = new AndroidJavaClass("com.amoad.amoadsdk.unity.WallPlugin");
				AndroidJavaClass player2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity2 = player2.GetStatic<AndroidJavaObject>("currentActivity");
				AppCls.CallStatic ("showWall", activity2);
				break;
		
			default:
			break;
		}
		
	}
	
	//***************//
	// ★ InterstitialAdd　★//
	//***************//
	
	public void InterstitialShow(){
	   // Unlike MoreApp, an unknown or missing mode falls through to default, which repeats the
	   // imobile case, so the ImobileInterstitial object must exist in those scenes.
	   switch(PlayerPrefs.GetString("Interstitialmode")){
			case "imobile":
			   Debug.Log("Interstitial---imobile--show");
			   adsimobile = GameObject.Find ("ImobileInterstitial").GetComponent<AdsImobile> ();
			   adsimobile.Disp ();
			   break;
			   
			case "goodad":
			   Debug.Log("Interstitial---Goodad--show");
		   	   AndroidJavaClass GoodadCls = new AndroidJavaClass("jp.actkey.goodad.goodadunity");
			   AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			   AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			   GoodadCls.CallStatic("goodadon",activity);
			   break;
			
			default:
			   Debug.Log("Interstitial---imobile--show");
			   adsimobile = GameObject.Find ("ImobileInterstitial").GetComponent<AdsImobile> ();
			   adsimobile.Disp ();
			   break;
		}
	}
	
	
	
	//***************//
	// ★ Bannerコントローラー　★//
	//***************//
	public void BannerController ()
	{
		// The nend component is cached before the switch in every mode; only the "nend" mode keeps
		// its object, which the other modes destroy and replace with their own banner placed on
		// TargetBannerBaseName.
		nendadbanner = GameObject.Find ("NendAdBanner").GetComponent<NendAdBanner> ();
		
		switch (BannerMode) {
			case "nend":
				Debug.Log ("AdManager__NEND_Banner_ON");
				break;
		
			case "imobile":
				Debug.Log ("AdManager__imobile_Banner_ON");
				Destroy(GameObject.Find("NendAdBanner"));
				imobileadbanner = GameObject.Find ("imobileAdBanner").GetComponent<ImobileSdkAdPlugin> ();
				imobileadbanner.ImobileBannerCreate (TargetBannerBaseName);
				
				break;
		
			case "webview":
				Debug.Log ("AdManager__WebView_Banner_ON");
				Destroy (GameObject.Find ("NendAdBanner"));
				adwebviewbanner = GameObject.Find("AdWebViewBanner").GetComponent<AdWebViewBanner>();
				adwebviewbanner.WebViewBannerDisp(TargetBannerBaseName);
				break;
			default:
				break;
		}
		
	}
	
	public void BigBannerController ()
	{
		// Same pattern as BannerController for the big-banner slot, using the AdNendBigBanner,
		// imobileAdBigBanner and AdWebViewBigBanner objects and TargetBigBannerBaseName.
		nendbigbanner = GameObject.Find ("AdNendBigBanner").GetComponent<NendAdBanner> ();
		
		switch (BigBannerMode) {
			case "nend":
				Debug.Log ("AdManager__NEND_BigBanner_ON");
				break;
		
			case "imobile":
				Debug.Log ("AdManager__imobile_BigBanner_ON");
				Destroy (GameObject.Find ("AdNendBigBanner"));
				imobileadbigbanner = GameObject.Find ("imobileAdBigBanner").GetComponent<ImobileSdkAdPlugin> ();
				imobileadbigbanner.ImobileBannerCreate (TargetBigBannerBaseName);				
				break;
		
			case "webview":
				Debug.Log ("AdManager__WebView_BigBanner_ON");
				Destroy (GameObject.Find ("AdNendBigBanner"));
				adwebviewbigbanner = GameObject.Find("AdWebViewBigBanner").GetComponent<AdWebViewBanner>();
				adwebviewbigbanner.WebViewBannerDisp(TargetBigBannerBaseName);
				break;
			default:
				break;
		}
		
	}
	
	//***************//
	// ★ Iconコントローラー　★//
	//***************//
	public void IconController ()
	{
		
		//アイコン広告の出現位置を指定する画像がnullでなければ
		
		if (TargetIconBaseName != null) {
				TargetIconBase = GameObject.Find (TargetIconBaseName);
		Debug.Log("AdManager__"+TargetIconBaseName+" == Find == OK");
			nendadicon = GameObject.Find ("AdNendIcon").GetComponent<NendAdIcon> ();
			nendadicon2 = GameObject.Find ("AdNendIcon2").GetComponent<NendAdIcon> ();
			nendadicon3 = GameObject.Find ("AdNendIcon3").GetComponent<NendAdIcon> ();

		Debug.Log("AdManager__IconAdMode"+PlayerPrefs.GetString ("IconadMode"));

			// The tag written to the target object marks which network drew the icon; each tag
			// must be defined in the project's tag list, since Unity throws when an unknown tag is
			// assigned.
			switch (IconadMode) {
				
			// An explicit "nend" mode leaves the target's tag untouched, while the random pick and
			// the default case set it to "Adicon2".
			case "nend":
		Debug.Log("AdManager__NendIconOn");
				break;		
				
			case "imobile":
				TargetIconBase.tag = "imobicon";
				adimobileicon = GameObject.Find ("AdImobileIcon").GetComponent<AdImobileIcon> ();
				adimobileicon.ImobileIconOn (TargetIconBaseName);
		Debug.Log("AdManager__ImobileIconOn");
				break;	
				
			case "webview":
				TargetIconBase.tag = "webicon";
				adwebviewicon= GameObject.Find ("AdWebViewIcon").GetComponent<AdWebViewIcon> ();
				adwebviewicon.WebIconDisp(TargetIconBaseName);
		Debug.Log("AdManager__WebIconOn");
				break;
				
			//**********************************//
			//★ランダムが指定されたら★//
			//**********************************//
			case "rand":
				
				// The integer overload excludes the upper bound, so 0, 1 and 2 are equally likely.
				// IconadMode is then overwritten with the picked mode so later show and hide calls
				// drive the same network.
				int IconAdRand = Random.Range (0, 3);
				switch (IconAdRand) {
				case 0:
					TargetIconBase.tag = "Adicon2";
					IconadMode = "nend";
			Debug.Log("AdManager__NendIconOn");
					break;
				case 1:
				TargetIconBase.tag = "imobicon";
					IconadMode = "imobile";
					adimobileicon = GameObject.Find ("AdImobileIcon").GetComponent<AdImobileIcon> ();
					adimobileicon.ImobileIconOn (TargetIconBaseName);
			Debug.Log("AdManager__ImobileIconOn");
					break;					
				case 2:
				TargetIconBase.tag = "webicon";
					IconadMode = "webview";
					adwebviewicon= GameObject.Find ("AdWebViewIcon").GetComponent<AdWebViewIcon> ();
					adwebviewicon.WebIconDisp(TargetIconBaseName);
			Debug.Log("AdManager__WebIconOn");
				 	break;
					
				}
					
				break;					

			// Any other value, including an empty string from a missing pref, keeps the nend icons
			// and tags the target "Adicon2".
			default:
					TargetIconBase.tag = "Adicon2";
			Debug.Log("AdManager__NendIconOn");
				break;
			}
			Debug.Log("TargetIconBase.tag=="+TargetIconBase.tag);

			
		} else {
			
			Debug.Log ("TargetIconBaseName==Null!!");
		}
	}

	//***************//
	// ★ 広告表示 ★//
	//***************//	
	
	//***************//
	// ★ AdShowBanner ★//
	//***************//	
	public void AdShowBanner ()
	{
		// Both guards mirror those in AdControllStart; the component for BannerMode is cached only
		// if BannerController ran, which also needed the NendAdBanner object in the scene.
		if (AdFlg && BannerControll) {
			switch (BannerMode) {
					
			case "nend":
				nendadbanner.Show ();
				break;
					
			case "imobile":
				imobileadbanner.Show ();
				break;
					
			case "webview":
				adwebviewbanner.VisibilityOn();
				break;
			default:
				break;
				
			}
		}
	}
	
		//***************//
	// ★ AdShowBigBanner ★//
	//***************//	
	public void AdShowBigBanner ()
	{
		if (AdFlg && BigBannerControll) {
			switch (BigBannerMode) {
					
			case "nend":
				nendbigbanner.Show ();
				break;
					
			case "imobile":
				imobileadbigbanner.Show ();
				break;
					
			case "webview":
				adwebviewbigbanner.VisibilityOn();
				break;
			default:
				break;
				
			}
		}
	}
	
		//***************//
	// ★ AdShowIcon　★//
	//***************//
	public void AdShowIcon ()
	{
		if (AdFlg && IconControll) {
			switch (IconadMode) {
		
			case "nend":
				nendadicon.Show ();
				break;
				
			// Non-nend icon modes show the first nend icon together with the chosen network's
			// icon; AdHideIcon hides the same pair.
			case "imobile":
				nendadicon.Show ();
				adimobileicon.Show ();
				break;
				
			case "webview":
				nendadicon.Show ();
				adwebviewicon.VisibilityOn();
				break;
			default:
				break;
				
		}
				
		}
	}

	//***************//
	// ★ 広告削除 ★ //
	//***************//	
	
	//***************//
	// ★ AdHideBanner　★//
	//***************//
	public void AdHideBanner ()
	{
		// Hiding uses BannerMode, the network whose banner BannerController set up; so do
		// TitleAdHideBanner and ResultAdHideBanner, which log their per-screen modes.
		if (AdFlg && BannerControll) {
		Debug.Log("BannerMode == "+BannerMode);

			switch (BannerMode) {
					
			case "nend":
				nendadbanner.Hide ();
				break;
					
			case "imobile":
				imobileadbanner.SetVisibility(false);
				break;
					
			case "webview":
				adwebviewbanner.VisibilityOff();
				break;
					
			default:
				break;
				
			}
		}
	}
	public void TitleAdHideBanner ()
	{
		if (AdFlg && BannerControll) {
			Debug.Log("TitleBannerMode == "+TitleBannerMode);
			switch (BannerMode) {
					
			case "nend":
				nendadbanner.Hide ();
				break;
					
			case "imobile":
				imobileadbanner.SetVisibility(false);
				break;
					
			case "webview":
				adwebviewbanner.VisibilityOff();
				break;
					
			default:
				break;
				
			}
		}
	}
	public void ResultAdHideBanner ()
	{
		if (AdFlg && BannerControll) {
			Debug.Log("ResultBannerMode == "+ResultBannerMode);
			switch (BannerMode) {
					
			case "nend":
				nendadbanner.Hide ();
				break;
					
			case "imobile":
				imobileadbanner.SetVisibility(false);
				break;
					
			case "webview":
				adwebviewbanner.VisibilityOff();
				break;
					
			default:
				break;
				
			}
		}
	}
	
	//***************//
	// ★ 広告削除 ★ //
	//***************//	
	
	//***************//
	// ★ AdHideBigBanner　★//
	//***************//
	public void AdHideBigBanner ()
	{
		if (AdFlg && BigBannerControll) {
			Debug.Log("BigBannerMode == "+BigBannerMode);
			switch (BigBannerMode) {
					
			case "nend":
				nendbigbanner.Hide ();
				break;
					
			case "imobile":
				imobileadbigbanner.SetVisibility(false);
				break;
					
			case "webview":
				adwebviewbigbanner.VisibilityOff();
				break;
					
			default:
				break;
				
			}
		}
	}
	
	//***************//
	// ★ AdHideIcon　★//
	//***************//
	public void AdHideIcon ()
	{
		if (AdFlg && IconControll) {
		Debug.Log("IconadMode == "+IconadMode);
		
		
			switch (IconadMode) {
			
			case "nend":
				nendadicon.Hide ();
				break;
				
			case "imobile":
				nendadicon.Hide ();
				adimobileicon.Hide ();
				break;
				
			case "webview":
				nendadicon.Hide ();
				adwebviewicon.VisibilityOff();
				break;
			default:
				break;
				
			}		
			
		}
	}
	
	//**********************************//
	// ★ＳｃｅｎｅＭｏｖｅ★広告の一時停止 ★//
	//**********************************//
	public void SceanMove ()
	{
		if (AdFlg) {
		
			// Only the imobile banner is handled per scene: Title and Game just hide it, while
			// Result also calls its OnDestroy directly.
			if (BannerMode == "imobile" && BannerControll && Application.loadedLevelName == "Title") {
				Debug.Log("AdManager__imobile_Bana_Hide&Destroy");
				imobileadbanner.SetVisibility(false);
			}
			
			if (Application.loadedLevelName == "Game" && BannerMode == "imobile" && BannerControll) {
					
				Debug.Log("AdManager__imobile_Bana_Hide&Destroy");
				imobileadbanner.SetVisibility(false);				
			}
			
			if (Application.loadedLevelName == "Result" && BannerMode == "imobile" && BannerControll) {
					
				Debug.Log("AdManager__FEVER_imobile_Banner_Hide&Destroy");
				imobileadbanner.SetVisibility(false);
				imobileadbanner.OnDestroy();
			}
			
			// The big banner is hidden in every scene when it is in imobile mode and was set up,
			// since BigBannerOnFlg is set only after its placeholder was found.
			if (BigBannerMode == "imobile" && BigBannerOnFlg && BigBannerControll) {
				Debug.Log("AdManager__imobile_BigBanner_Hide&Destroy");
				imobileadbigbanner.SetVisibility(false);
			}
		}
	}
	
		//****************************//
	// ★Iconshow/hide（リザルト等）　★	 //
	//****************************//
	
	public void IconShow ()
	{
		// There is no AdFlg or IconControll guard here. If AdControllStart never read a mode
		// because ads or icons were off, IconadMode stays null, matches no case and does nothing.
		// In nend mode this drives the second and third nend icons instead of the first.
		switch (IconadMode) {
			
		case "nend":
			nendadicon2.Show ();
			nendadicon3.Show ();
			break;

		case "imobile":
			nendadicon.Show ();
			adimobileicon.Show ();
			break;
		
		case "webview":
			nendadicon.Show ();
			adwebviewicon.VisibilityOn();
			break;
		default:
			break;

		}
		
	}
	
	public void IconHide ()
	{
		// Hides exactly the set that IconShow shows for each mode.
		switch (IconadMode) {
			
		case "nend":
			nendadicon2.Hide ();
			nendadicon3.Hide ();
			break;

		case "imobile":
			nendadicon.Hide ();
			adimobileicon.Hide ();
			break;
			
		case "webview":
			nendadicon.Hide ();
			adwebviewicon.VisibilityOff();
			break;
		default:
			break;
		}
		
	}
	
	public void IconDestroy ()
	{
	}
	
	//******************************//
	// ★   ディスプレイ情報	　★//
	//******************************//			
	void GetDispInfo ()
	{
		float DisplayDpiRatio;
		float WebDpiRatio;

		AndroidJavaObject metrics = new AndroidJavaObject ("android.util.DisplayMetrics");
		
		AndroidJavaClass ActivityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		
		AndroidJavaObject ActivityObject = ActivityClass.GetStatic<AndroidJavaObject> ("currentActivity");
		
		// Each null check only logs; metrics are read and prefs written only when the activity,
		// window manager and display were all found.
		if (ActivityObject == null) {
			
			Debug.Log ("taro_Activity object no found!");
		}
		
		AndroidJavaObject WindowManager = ActivityObject.Call<AndroidJavaObject> ("getWindowManager");
		
		if (WindowManager == null) {
			
			Debug.Log ("taro_Window Manager object not found!");
		}
		
		AndroidJavaObject Display = WindowManager.Call<AndroidJavaObject> ("getDefaultDisplay");
		
		if (Display == null) {
			
			Debug.Log ("taro_Display object not found!");
		}
		
		if (ActivityObject != null && WindowManager != null && Display != null) {
			
			Display.Call ("getMetrics", metrics);

			int dpi = metrics.Get<int> ("densityDpi");
			
			// Maps Android's standard density buckets to two ratios: DisplayDpiRatio is about 160
			// / dpi and WebDpiRatio is dpi / 160, so 240 dpi gives 0.666 and 1.5. Any other
			// density, such as 213 or 640, falls to 1 and 1.
			switch (dpi) {
				
				case 120:
				DisplayDpiRatio = 1.333f;
				WebDpiRatio = 0.75f;
				break;

				case 160:
				DisplayDpiRatio = 1f;
				WebDpiRatio = 1f;
				break;
				
				case 240:
				DisplayDpiRatio = 0.666f;
				WebDpiRatio = 1.5f;
				break;
				
				case 320:
				DisplayDpiRatio = 0.5f;
				WebDpiRatio = 2f;
				break;
					
				case 480:
				DisplayDpiRatio = 0.333f;
				WebDpiRatio = 3f;
				break;

				default:
				DisplayDpiRatio = 1;
				WebDpiRatio = 1f;
				break;
			}
			
			// These keys are read elsewhere: the escape banner scales by WebDpiRatio and the
			// escape icon by DpiRatio.
			PlayerPrefs.SetInt ("Dpi", dpi);
			PlayerPrefs.SetFloat ("DpiRatio", DisplayDpiRatio);
			PlayerPrefs.SetFloat ("WebDpiRatio", WebDpiRatio);
			
			int Xresolution = metrics.Get<int> ("widthPixels");
			int Yresolution = metrics.Get<int> ("heightPixels");

			float Xdpi = metrics.Get<float> ("xdpi");
			float Ydpi = metrics.Get<float> ("ydpi");	

//インチで計算				
			float widthInch = Xresolution / Xdpi ;
			// Pixels divided by pixels-per-inch gives inches; 1080 px at 432 dpi
			// is 2.5 inches.
			float heightInch = Yresolution / Ydpi ;
			 
			// Diagonal in inches by Pythagoras. A 1200 × 1920 screen at 213 dpi on both axes gives
			// 5.63 and 9.01 inches, a 10.6-inch diagonal, so it is stored as "Tablet".
			double sizeInch = Mathf.Sqrt( (widthInch * widthInch) + (heightInch * heightInch) ) ;

			if (sizeInch > 6.5) {

				PlayerPrefs.SetString ("Device", "Tablet");
			} else {
				PlayerPrefs.SetString ("Device", "Mobile");
			}
		}

	}

	void OnGUI ()
	{
		// Debug overlay showing the ad prefs and display data that drive the choices above;
		// nothing is drawn unless DebugMode is set.
		if (DebugMode) {

		GUIStyle gs = new GUIStyle ();
		
		gs.fontSize = 25;                                       //フォントサイズ
		
		gs.alignment = TextAnchor.MiddleCenter;                 //中央揃え
		
		gs.normal.textColor = Color.white;                      //文字の色
		
		gs.wordWrap = true;
		
		float h = 60f;

		float sizeX = 300f;
		float sizeY = 40f;
			
		// Centres a 300 px-wide label; Screen.width / 2 is integer division, so a 721 px screen
		// gives Left = 360 − 150 = 210.
		float Left = Screen.width / 2 - sizeX / 2;
		float Top = 50f;
		
		
		GUI.Label(new Rect(Left, Top, sizeX, sizeY),
		"adEnable == "+ PlayerPrefs.GetString("adEnable"), gs);
		
				// Each label drops 60 px, so the ninth and last one sits at Top = 50 + 8 × 60 =
				// 530.
				Top += h;
		
		GUI.Label(new Rect(Left, Top, sizeX, sizeY),
		"bannermode == "+ PlayerPrefs.GetString("BannerMode"), gs);
		
				Top += h;
		GUI.Label(new Rect(Left, Top, sizeX, sizeY),
		"bigbannermode == "+PlayerPrefs.GetString("BigBannerMode"), gs);
		
		
				Top += h;
		GUI.Label(new Rect(Left, Top, sizeX, sizeY),
		"iconadmode == "+PlayerPrefs.GetString("IconadMode"), gs);
		
		
				Top += h;
		
		GUI.Label(new Rect(Left, Top, sizeX, sizeY),
		"wallmode == "+PlayerPrefs.GetString("WallMode"), gs);
		
		
				Top += h;
		GUI.Label(new Rect(Left, Top, sizeX, sizeY),
		"Dpi == "+PlayerPrefs.GetInt("Dpi"), gs);

				Top += h;
		
		GUI.Label(new Rect(Left, Top, sizeX, sizeY),
		"DpiRatio == "+PlayerPrefs.GetFloat("DpiRatio"), gs);

				Top += h;
		
		GUI.Label(new Rect(Left, Top, sizeX, sizeY),
		"WebDpiRatio == "+PlayerPrefs.GetFloat("WebDpiRatio"), gs);
		
				Top += h;
		
		GUI.Label(new Rect(Left, Top, sizeX, sizeY),
		"Device == "+ PlayerPrefs.GetString("Device"), gs);
			
		}
		
	}

} //public class AdManager : Singleton<AdManager>
