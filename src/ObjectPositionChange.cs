/*
 * Moves this object vertically to make room for an ad of stored size and a banner sprite, and
 * places the `button` transform next to it across two cameras. Start turns the stored WebDpiRatio
 * into an ad height, hides both decorations, then on BannerPos "header" runs TopBannaer and
 * otherwise BottomBannaer, showing the opposite decoration on screens taller than 960 pixels. Only
 * the Title scene saves the resulting y under BannerYPos, and Awake in Game or Result reads that
 * saved value to place the icon or big banner.
 */
using UnityEngine;

public class ObjectPositionChange : MonoBehaviour
{
	public Camera view_camera;
	public Camera ui_camera;
	public tk2dSprite bg;
	public tk2dSprite buttonbg;
	public Transform button;
	public Decoration deco;
	private Transform CacheTransform;
	private float ad_size;

	public tk2dSprite bigbannerpos;
	public tk2dSprite iconpos;

	private Transform bigbanner;
	private Transform icon;

	private float ratio;
	private float margin = 20f;

	[System.Serializable]
	public class Decoration
	{
		public GameObject top;
		public GameObject bottom;
	}

	void Awake()
	{
		// Depends on an earlier Title scene's Start having stored this value; Awake here runs
		// before this scene's own Start.
		float ypos = Session.GetFloat("BannerYPos");
		if (Application.loadedLevelName == "Game") {
			icon = iconpos.transform;
			icon.position = new Vector3(icon.position.x,ypos,icon.position.z);
		} else if (Application.loadedLevelName == "Result") {
			bigbanner = bigbannerpos.transform;
			bigbanner.position = new Vector3(bigbanner.position.x,ypos,bigbanner.position.z);		
		}
	}

	void Start()
	{
		ratio = PlayerPrefs.GetFloat("WebDpiRatio");

		// Ad height in screen pixels: a ratio of 0.5 or less, including 0 from a missing key,
		// gives 100; ratio 2 gives 100; ratio 3 gives 150.
		ad_size = ratio <= 0.5f ? 100 : 50f * ratio;
		CacheTransform = transform;

		deco.top.SetActive(false);
		deco.bottom.SetActive(false);

		if (PlayerPrefs.GetString("BannerPos") == "header"){
			if(Screen.height > 960){
				deco.bottom.SetActive(true);
			}
			TopBannaer();
		}else{
			if(Screen.height > 960){
				deco.top.SetActive(true);
			}
			BottomBannaer();
		}

		if (Application.loadedLevelName == "Title") {
			Session.SetFloat ("BannerYPos", CacheTransform.position.y);
		}
	}

	void TopBannaer()
	{
		// Height of the bg sprite in screen pixels, taken from its bounds projected through
		// view_camera.
		float banner_height = view_camera.WorldToScreenPoint(bg.renderer.bounds.max).y - view_camera.WorldToScreenPoint(bg.renderer.bounds.min).y;
		// Screen y just below the banner and ad at the top, e.g. 1136 - 120 - 100 = 916.
		Vector3 p = view_camera.ScreenToWorldPoint(new Vector3(0f, Screen.height - banner_height - ad_size, 0f));

		CacheTransform.position = new Vector3(CacheTransform.position.x, p.y, CacheTransform.position.z);

		float mask_height = button.GetComponent<UIPanel>().height;

		// A point mask height plus margin below this object is projected to screen through
		// view_camera, then back through ui_camera, so the button sits at the same screen height
		// in the UI camera's world.
		Vector3 vp1 = view_camera.WorldToScreenPoint(CacheTransform.position + Vector3.down * (mask_height + margin));
		Vector3 vp = ui_camera.ScreenToWorldPoint(vp1);

		// StageSelect subtracts directly in local coordinates instead of converting between
		// cameras.
		if (Application.loadedLevelName != "StageSelect") {
			button.position = new Vector3 (button.position.x, vp.y, button.position.z);
		} else {
			//BaseMaskの位置調整(ヘッダー/下)
			button.localPosition = new Vector3 (button.localPosition.x, CacheTransform.localPosition.y - mask_height - margin, button.localPosition.z);
		}
	}

	void BottomBannaer()
	{
		// The button goes just above the ad at the bottom of the screen.
		Vector3 pos_ad = ui_camera.ScreenToWorldPoint(new Vector3(0f, ad_size, 0f));
		button.position = new Vector3(button.position.x, pos_ad.y, button.position.z);

		float banner_height = ui_camera.WorldToScreenPoint(buttonbg.renderer.bounds.max).y - ui_camera.WorldToScreenPoint(buttonbg.renderer.bounds.min).y;

		// This object sits above the ad, button background and margin, e.g. 100 + 120 + 20 = 240
		// pixels from the bottom.
		pos_ad = view_camera.ScreenToWorldPoint(new Vector3(0f, ad_size+banner_height+margin, 0f));
		CacheTransform.position = new Vector3(CacheTransform.position.x, pos_ad.y, CacheTransform.position.z);
	}
}
