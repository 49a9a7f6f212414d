/*
 * Runs the reward scene shown after a stage. Start marks the stage cleared, turns off the buttons,
 * picks the reward from the played stage id and fades the screen in. The fade ends by playing this
 * object's animation. A sword striking the box opens it once, and the public completion methods
 * then show the reward line and fade to the Result scene. SetText and TextEffect type a line
 * character by character and run an optional action afterward.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;

public class EventGameManager : MonoBehaviour
{
	public Transform text_window;
	public UILabel text_label;
	private string _text_label;
	private Action _textaction;
	private bool start_action;
	private float text_interval;
	public EventPlayer player;
	public tk2dSprite box,orb,fade;
	private int orb_number;
	private string get_text;
	
	
	
	
	
	/// <summary>
	/// テキストを設定
	/// </summary>
	/// <param name="textdata">テキスト表示したい文字列</param>
	/// <param name="action">テキスト表示後に実行したい処理</param>
	/// <param name="start">テキストウィンドウを閉じずに処理を実行する</param>
	/// <param name="interval">テキスト表示開始までの間隔</param>
	private void SetText (string textdata, Action action = null, bool start = false, float interval = 0f)
	{
		_text_label = textdata;
		_textaction = action;
		start_action = start;
		text_interval = interval;
		text_label.text = string.Empty;
		StopCoroutine("TextEffect");
		StartCoroutine("TextEffect");
	}
	
	/// <summary>
	/// テキストを設定するルーティン
	/// </summary>
	private IEnumerator TextEffect ()
	{
		yield return new WaitForSeconds(text_interval);
		text_window.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		// After the start interval and a 0.5 s pause, each character takes 0.1 s, so a
		// 10-character line types in 1 s and then holds for 2 s.
		for (int i = 0; i < _text_label.Length; i++) {
			AudioController.Play("文字送り");
			text_label.text += _text_label[i];
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(2f);
		if (start_action) {
			if(_textaction != null)
				_textaction();
		}
		else {
			text_window.SetActive(false);
			yield return new WaitForSeconds(0.5f);
			if(_textaction != null)
				_textaction();
		}
		yield return null;	
	}
	
	private void Start ()
	{
		Session.SetBoolean ("ステージクリア", true);
		Controller.ButtonActive &= ~ButtonType.AllButton;
		player.Init();
		
		// With no stored stage the id is 04-4. Removing the prefix turns Stage01-4 into 01-4.
		string stage = Session.GetString ("プレイステージ", "04-4");
		stage = stage.Replace ("Stage", string.Empty);
		bool is_orb = true;
		string item;
		switch(stage)
		{
			case "01-4": item = "火のオーブ"; break;
			case "03-4": item = "氷のオーブ"; break;
			// Any stage other than the two orb stages gives coins, which are added straight to the
			// stored coin total, e.g. 1200 becomes 6200.
			default: is_orb = false; item = "5000G";
				int count = Session.GetInt("取得コイン");
				Session.SetInt("取得コイン", count + 5000);
				break;
		}
		StringBuilder builder = new StringBuilder();
		builder.Append(item);
		builder.Append("を手に入れた");
		get_text = builder.ToString();
		if(is_orb)
			orb.SetSprite("オーブ(" + item.Replace("のオーブ", string.Empty) + ")");
		else
			orb.SetSprite("500G");
		
		StartCoroutine("FadeOut");
	}
	
	private void MagicOrbBoxEnter (Collider other)
	{
		// Turning off the box collider on the first sword hit means later hits replay neither the
		// sound nor the animation.
		if(other.tag == "剣" && box.collider.enabled) {
			if(!AudioController.IsPlaying("宝箱"))
				AudioController.Play("宝箱");
			box.collider.enabled = false;
			box.animation.Play();
		}
	}
	
	public void OrbAnimationCompletesd ()
	{
		text_window.SetActive(true);
		SetText(get_text);
		AudioController.Play("ゲット");
	}
	
	public void TextAnimationCompletesd ()
	{
		text_window.SetActive(false);
		StartCoroutine("FadeIn");
	}
	
	private IEnumerator FadeIn ()
	{
		Controller.ButtonActive &= ~ButtonType.AllButton;
		fade.SetColor(0);
		fade.SetActive(true);
		yield return null;
		/// フェードイン
		float addtime = 0f;
		float interval = 1f;
		// Lerp clamps its factor, and the final SetColor(1) makes sure the screen is fully opaque
		// before Result loads.
		while(addtime <= interval) {
			addtime += Time.deltaTime;
			fade.SetColor(Mathf.Lerp(0f, 1f, addtime/interval));
			yield return null;	
		}
		fade.SetColor(1);
		yield return null;	
		
		Application.LoadLevel("Result");
		yield return null;
	}
	
	private IEnumerator FadeOut ()
	{
		fade.SetColor(1);
		fade.SetActive(true);
		yield return null;
		/// フェードアウト
		float addtime = 0;
		float interval = 0.5f;
		while(addtime <= interval) {
			addtime += Time.deltaTime;
			fade.SetColor(Mathf.Lerp(1f, 0, addtime/interval));
			yield return null;
		}
		// バナー広告表示
		if(Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.AdShowBanner();
			yield return null;
		}
		
		fade.SetColor(0);
		fade.SetActive(false);
		yield return null;
		
		animation.Play();
		yield return null;
	}
}
