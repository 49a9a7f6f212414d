/*
 * Shows a web-view banner sized from this object's sprite. Awake turns the sprite's untrimmed
 * size, scaled by the stored WebDpiRatio, into screen margins. Start then creates the web view,
 * loads the fixed URL and places it with those margins.
 */
using UnityEngine;

public class AdEscapeBaner : MonoBehaviour
{
	string UrlEscapeBanner;
	private WebViewObject webViewObjectEscapeBaner;
	int BannerMargin_Y;
	int BannerMargin_x;
	
void Awake ()
{
	// Equal left and right margins centre the banner: a 720 px screen, a 320-unit sprite and a
	// ratio of 2 give (720 − 640) × 0.5 = 40.
	BannerMargin_x = (int)((Screen.width - this.GetComponent<tk2dSprite> ().GetUntrimmedBounds ().size.x * PlayerPrefs.GetFloat ("WebDpiRatio")) * 0.5f);
	BannerMargin_Y = (int)(Screen.height - this.GetComponent<tk2dSprite> ().GetUntrimmedBounds ().size.y * PlayerPrefs.GetFloat ("WebDpiRatio"));
}

	// Use this for initialization
	void Start ()
	{		
		EscapeBanerDisp ();
	}

	private void EscapeBanerDisp ()
	{
		UrlEscapeBanner = "http://ads.example/ap_bana/escape_bana_a.php?aid=YOUR_AID&bkcolor=000000";
		
		webViewObjectEscapeBaner = (new GameObject ("webViewObjectEscapeBaner")).AddComponent<WebViewObject> ();
		
		webViewObjectEscapeBaner.Init (msg => {
			Debug.Log (string.Format ("CallFromJS[{0}]", msg));
		});
		
		webViewObjectEscapeBaner.LoadURLWithData (UrlEscapeBanner);
		
		webViewObjectEscapeBaner.SetMargins (BannerMargin_x, 0, BannerMargin_x, BannerMargin_Y);
		webViewObjectEscapeBaner.SetVisibility (true);

	}

	
	private void VisibilityOn ()
	{
		webViewObjectEscapeBaner.SetVisibility (true);
	}
	
	private void VisibilityOff ()
	{
		webViewObjectEscapeBaner.SetVisibility (false);
	}
}
