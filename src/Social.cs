/*
 * Opens a LINE share or the Facebook page, chosen by the tapped GameObject's name; an empty URL
 * skips the action.
 */
using UnityEngine;

public class Social : MonoBehaviour {

	[SerializeField]
	private URL url;
	private string linetext;
	private string storeurl;

	[System.Serializable]
	public class URL
	{
		public string line;
		public string facebook;
	}

	void Start () {
		storeurl = PlayerPrefs.GetString ("lineurl");
		linetext =
						"【魔王Lv1】史上最弱の魔王が奮闘する横スクロールアクションゲーム" + "\n"
						+ "URL⇒ ";
	}

	public void OnButtonUp(GameObject tapobj)
	{
		AudioController.Play ("決定音");
		if (tapobj.name == "LINE")
			OnLINE();
		else if (tapobj.name == "FaceBook")
			OnFaceBook ();
	}

	public void OnLINE()
	{
		if (!string.IsNullOrEmpty(url.line))
		{
			// Each LINE press adds the tweetcoin reward to the stored 総コイン total again.
			var add = PlayerPrefs.GetInt ("tweetcoin", 0);
			var count = PlayerPrefs.GetInt ("総コイン", 0);
			PlayerPrefs.SetInt ("総コイン", count + add);
			
			var text = linetext;

			text += storeurl;
			
			// The message is the fixed text plus the stored store URL, URL-escaped and appended to
			// the LINE URL.
			Application.OpenURL(url.line + WWW.EscapeURL(text));
		}
	}

	public void OnFaceBook()
	{
		if (!string.IsNullOrEmpty(url.facebook))
		{
			
			Application.OpenURL(url.facebook);
		}
	}
}
