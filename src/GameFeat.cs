/*
 * Holds one private method that gets Unity's current Android activity and passes it to a static
 * "show" call on a Java class.
 */
using UnityEngine;

public class GameFeat : MonoBehaviour {

	private void loadGF()
	{//ゲームフィートＡｎｄｒｏｉｄ用
		
				AndroidJavaClass GFCls = new AndroidJavaClass("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");	
				AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
				
		         GFCls.CallStatic ("show", activity);
			
			
		
	}
	
	
}
