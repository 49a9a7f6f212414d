/*
 * Holds editor-assigned references to the buy and stop buttons of the weapon purchase confirmation
 * row.
 */
using UnityEngine;

public class WeaponBuyStop : MonoBehaviour {

	[Header("買うボタンのオブジェクト","UnityEditorからアタッチ")]
	public string header1;

	[SerializeField]
	private UIButton buy;


	[Header("やめるボタンのオブジェクト","UnityEditorからアタッチ")]
	public string header2;

	[SerializeField]
	private UIButton stop;


	void Start() {
		EventDelegate callback = new EventDelegate();
	}
}
