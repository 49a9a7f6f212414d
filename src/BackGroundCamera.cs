/*
 * Shows only the background whose index equals the level, or none when the level is out of range.
 * Run sets x to the given x times rate, for example 10 × 0.5 = 5.
 */
using UnityEngine;

/// <summary>
/// 背景を映すカメラ(ステージLvの背景を表示し、メインカメラに合わせてスクロール)
/// </summary>
public class BackGroundCamera : MonoBehaviour
{
	/// <summary>
	/// ステージLv毎の背景
	/// </summary>
	public GameObject[] backgrounds;

	/// <summary>
	/// メインカメラに対するスクロールの割合
	/// </summary>
	public float rate = 0.5f;

	public void SetBackGround(int lv)
	{
		for (int i = 0; i < backgrounds.Length; i++)
		{
			backgrounds[i].SetActive(i == lv);
		}
	}

	public void Run(float x)
	{
		transform.position = new Vector3(x * rate, transform.position.y, transform.position.z);
	}
}
