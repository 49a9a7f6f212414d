/*
 * On selection, sends GameStart to the StageSelect object with "-" plus this object's name minus
 * "StageSelect", e.g. "StageSelect3" gives "-3".
 */
using UnityEngine;

public class Selected : MonoBehaviour {
	private GameObject stageselect;
	string number;

	// Use this for initialization
	void Awake () {
		stageselect = GameObject.Find("StageSelect");
		number = "-" + System.Text.RegularExpressions.Regex.Replace(gameObject.name,"StageSelect",string.Empty);
	}

	void OnSelect(bool input){
		if (input) {
			Debug.Log("Select--->"+number);
			stageselect.SendMessage ("GameStart", number, SendMessageOptions.DontRequireReceiver);
		}
	}

}
