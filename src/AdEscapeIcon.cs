/*
 * Overlays a web-view icon ad on the scene object named EscapeIconBase. Start calls EscapeIconDisp
 * only if that object exists. EscapeIconDisp measures the object's on-screen width, puts it in the
 * ad URL and lays the web view over the object's screen rectangle.
 */
using UnityEngine;

public class AdEscapeIcon : MonoBehaviour
{
	private WebViewObject EscapeIcon;
	
	public int AID;
	public bool automaticDisplay;
	public string UrlEscapeIcon;

	private GameObject Adobject;
	
	void Awake ()
	{
	}
	
	void Start ()
	{
		if (GameObject.Find ("EscapeIconBase") != null) {
			EscapeIconDisp ();
		} else {
			
			Debug.Log ("EscapeIconBase == NotFound!!");
		}
	}
	
	public void EscapeIconDisp ()
	{
		
		Adobject = GameObject.Find ("EscapeIconBase");
		// Width is the screen-space span of the renderer's bounds scaled by the stored DpiRatio;
		// 200 px at ratio 0.5 sends iconsize=100.
		int width = (int)((Camera.main.WorldToScreenPoint (new Vector3 (Adobject.renderer.bounds.max.x, 0, 0)).x - Camera.main.WorldToScreenPoint (new Vector3 (Adobject.renderer.bounds.min.x, 0, 0)).x) * PlayerPrefs.GetFloat ("DpiRatio"));
		
		// The web view object's name doubles as a guard, so repeated calls create at most one
		// icon.
		if (GameObject.Find ("EscapeIconwebviewobject") == null) {
			Debug.Log ("EscapeIcon==DispStart");
			
			string url = UrlEscapeIcon + "?aid=" + AID + "&iconsize=" + width;
			Debug.Log ("UrlEscapeIcon==" + url);

			
			EscapeIcon = (new GameObject ("EscapeIconwebviewobject")).AddComponent<WebViewObject> ();
			
			EscapeIcon.Init (msg => {
				Debug.Log (string.Format ("CallFromJS[{0}]", msg));
			});
			
			EscapeIcon.LoadURL (url);
			
			// Unity screen y grows upward while the margins count in from each edge, so top is
			// Screen.height minus the object's top and bottom is its bottom y.
			EscapeIcon.SetMargins ((int)(Camera.main.WorldToScreenPoint (new Vector3 (Adobject.renderer.bounds.min.x, 0, 0)).x), 
			                       Screen.height - (int)(Camera.main.WorldToScreenPoint (new Vector3 (0, Adobject.renderer.bounds.max.y, 0)).y), 
			                       Screen.width - (int)(Camera.main.WorldToScreenPoint (new Vector3 (Adobject.renderer.bounds.max.x, 0, 0)).x), 
			                       (int)(Camera.main.WorldToScreenPoint (new Vector3 (0, Adobject.renderer.bounds.min.y, 0)).y));
			if (automaticDisplay) {				
				EscapeIcon.SetVisibility (true);
			}
		}
	
	}
	
	public void VisibilityOff ()
	{
		EscapeIcon.SetVisibility (false);

	}
	
	public void VisibilityOn ()
	{
		EscapeIcon.SetVisibility (true);
	}
	
	public void iconDestory ()
	{
		Destroy (GameObject.Find ("EscapeIconwebviewobject"));
	}
}
