/*
 * Shows or hides target by passing its color with alpha 1 or 0 to MyException.SetColor.
 */
using UnityEngine;

public class SetActiveSprite : MonoBehaviour {

	public UISprite target;
	// Use this for initialization
	void Start () {
	}
	
	public void OnActiveSprite(){
		SetActive(true);
	}

	public void OffActiveSprite(){
		SetActive(false);
	}

	private void SetActive(bool active){
		target.color = MyException.SetColor (target.color, active ? 1f : 0);
	}

}
