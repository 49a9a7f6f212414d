/*
 * Plays the two-part opening and ends by loading stage select or the first tutorial. Start fades
 * in from black, wires the sprite-animator callbacks, adds StartEvent animation events and shows
 * part one. Public methods such as SetOP1Text, OnOP1BraveSphere, OnDevilFront and OnMaigicAction
 * each move the scene on when called. Dialogue goes through SetText and TextEffect, where a line's
 * action usually starts the next line, so whole conversations are nested callbacks. OnSkip can end
 * the opening at any point by stopping all coroutines and fading to black before the next scene.
 */
using UnityEngine;
using System.Collections;
using System;

public class OP : MonoBehaviour
{
	[Header("OPのオブジェクト", "UnityEditorからアタッチ")]
	public string header;
	public GameObject brave_sphere;
	[Header("テキストウィンドウのオブジェクト", "UnityEditorからアタッチ")]
	public string header0;
	public GameObject op1;
	public Transform text_window;
	public UILabel text_label;
	public UILabel name_label;
	public tk2dSprite op_fade;
	private string _text_label;
	private string _name_label;
	private Action _textaction;
	private bool start_action;
	private float text_interval;
	
	[Header("OP1のオブジェクト", "UnityEditorからアタッチ")]
	public string header1;
	public tk2dSpriteAnimator brave;
	public tk2dSpriteAnimator attack_effect;
	public GameObject enemy;
	public tk2dSprite fade_mask;
	
	
	[Header("OP2のオブジェクト", "UnityEditorからアタッチ")]
	public string header2;
	public GameObject op2;
	
	public bool Hint {get;set;}
	
	public tk2dSprite fade;
	public tk2dSpriteAnimator devil;
	public tk2dSpriteAnimator magic;
	public tk2dSpriteAnimator minister;
	public GameObject attention;
	public GameObject blowoff_magick;
	
	public Action OPEndAction {get;set;}
	
	public Transform[] window_pos;
	private bool magic_ref;
	
	void Start ()
	{
		// オープニング開始の時に行う処理
		StartCoroutine("FadeOut");
		brave.AnimationEventTriggered = AnimationEventTriggered;
		brave.AnimationCompleted = AnimationCompleted;
		attack_effect.AnimationCompleted = AnimationCompleted;
		
		// OP1の時に行うイベントを登録
		AnimationEvent _event = new AnimationEvent();
		_event.functionName = "StartEvent";
		_event.time = enemy.animation.clip.length;
		enemy.animation.clip.AddEvent(_event);
		_event.time = fade_mask.animation.clip.length;
		fade_mask.animation.clip.AddEvent(_event);
		
		// Part one starts shown, part two starts hidden, and the fade sprite is active.
		if(!op1.activeSelf)
			op1.SetActive(true);
		
		if(op2.activeSelf)
			op2.SetActive(false);
		
		if(!fade.gameObject.activeSelf)
			fade.SetActive(true);
	}
	
	private void SetText (string namedata, string textdata, Action action = null, bool start = false, float interval = 0f)
	{
		text_interval = interval;
		// A null or empty name hides the name plate, which is the label's parent.
		if(string.IsNullOrEmpty(namedata)) {
			name_label.transform.parent.SetActive(false);
		}
		else {
			if(!name_label.transform.parent.gameObject.activeSelf)
				name_label.transform.parent.SetActive(true);
			name_label.text = namedata;
		}
		_text_label = textdata;
		_textaction = action;
		start_action = start;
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
		// After the interval and a 0.5 s pause, each character takes 0.035 s, so a 20-character
		// line types in 0.7 s and then holds for 1.5 s.
		for (int i = 0; i < _text_label.Length; i++) {
			AudioController.Play("文字送り");
			text_label.text += _text_label[i];
			yield return new WaitForSeconds(0.035f);
		}
		yield return new WaitForSeconds(1.5f);
		// With start true, the action (usually the next SetText) runs while the window stays open.
		// That SetText stops this run by name, so a chain of such lines keeps one window up.
		if (start_action) {
			if(_textaction != null)
				_textaction();
		}
		else {
			text_window.SetActive(false);
			// The name plate is turned back on whenever the window closes, in case a nameless line
			// had hidden it.
			name_label.transform.parent.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			if(_textaction != null)
				_textaction();
		}
		yield return null;	
	}
	public void SetOP1Text ()
	{
		text_window.position = window_pos[0].position;
		AudioController.Play("レベルアップ");
		// When this line closes, the fade turns black and the mask object is shown.
		SetText(string.Empty, "勇者はレベル８０になった", ()=>OP1MaskStart(), false, 0);
	}
	
	private void OP1MaskStart ()
	{
		fade.SetColor(Color.black);
		fade.SetActive(true);
		fade_mask.SetActive(true);
	}
	
	public void OnOP1BraveSphere ()
	{
		StartCoroutine("OP1BraveSphere");
	}
	
	private IEnumerator OP1BraveSphere ()
	{
		brave_sphere.SetActive(true);
		yield return null;
		op2.SetActive(true);
		op1.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		
    	float addtime = 0f;
    	float alpha = 0;
    	float interval = 0.5f;
    	while(interval >= addtime) {
    		addtime += Time.deltaTime;
    		alpha = Mathf.Lerp(1f, 0, addtime/interval);
    		fade.SetColor(alpha);
    		yield return null;
    	}
    	// The fade is hidden, and its alpha is then reset to 1 so it is opaque the next time it is
    	// shown.
    	fade.SetColor(0);
    	fade.SetActive(false);
    	fade.SetColor(1);
    	OnOP2();
		yield return null;
	}
	
	private void OnOP2 ()
	{
		AudioController.PlayMusic("オープニング1");
		
		SetText("魔王", "くっくっく…\nついに究極の魔法が完成した。", null, false);
		
		devil.Play();
		devil.animation.Play();
		// The guard keeps only one OnAttention call pending if OnOP2 runs again within 1.5 s.
		if(!IsInvoking("OnAttention"))
			Invoke("OnAttention", 1.5f);
	}
	
	private void OnAttention ()
	{
		AudioController.Play("速報");
		attention.SetActive(true);
	}
	
	public void OnDevilFront ()
	{
		devil.Play("魔王正面");
		// The first two lines pass start true so the window stays open; the third line closes it
		// before DevilMagicChage runs.
		SetText("魔王", "勇者をか弱い娘にして弱体化させるのだ。", 
			()=>{
				SetText("魔王", "さらにレベルも１となり\nそのカリスマ性も失う事になるだろう。",
				()=>{
					SetText("魔王", "そして私を脅かす存在も消え去るのだ。",	
				DevilMagicChage);}, true);}, true);
	}
	
	private void DevilMagicChage ()
	{
		StartCoroutine("_DevilMagicChage");
	}
	
	private IEnumerator _DevilMagicChage ()
	{
		yield return new WaitForSeconds(0.25f);
		AudioController.Play("呪いの魔法");
		attention.SetActive(false);
		
		// 魔王魔法発動
		devil.Play("魔王魔法");
		magic.SetActive(true);
		
		// Once this line closes, the quake sound and the magic, part-two and sphere animations
		// start together.
		SetText("魔王", "地道なレベル上げご苦労だったな。\nさらばだ！勇者よ！！", ()=>
		{
			AudioController.Play("地震");
			magic.animation.Play();
			op2.animation.Play();
			brave_sphere.animation.Play();
		});
		
		minister.transform.parent.SetActive(true);
		
		yield return null;
	}
	
	public void OnMaigicAction ()
	{
		// The first call reflects the spell and flips magic_ref; any later call hides the magic
		// and starts DevilChange.
		if(!magic_ref)
		{
		// 魔王魔法反射
		AudioController.Play("反射");
		magic_ref = !magic_ref;
		StartCoroutine(MagicReflectLight());
		SetText("魔王", "なにっ！！");
		magic.animation.Play("魔法上移動");
		}
		// 魔王小
		else 
		{
			magic.SetActive(false);
			DevilChange();
		}
	}
	
	private IEnumerator MagicReflectLight (Action action = null)
	{
		fade.SetColor(Color.white);
		fade.SetActive(true);
		// The white flash lasts five of the current frame times, e.g. about 0.083 s at 60 fps, and
		// then 0.5 s passes before the action runs.
		yield return new WaitForSeconds(Time.deltaTime * 5);
		fade.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		if(action != null)
			action();
		yield return null;
	}
	
	public void OnSkip (UIButton skip)
	{
		AudioController.Play("決定");
		// Disabling the button keeps a second press from restarting the fade.
		skip.isEnabled = false;
		text_window.SetActive(false);
		// All coroutines and the pending attention call stop, including typing and reflect ones, so
		// no callback chain can fire after the skip starts the fade.
		CancelInvoke("OnAttention");
		StopAllCoroutines();
		StartCoroutine("OP2FadeIn");
	}
	
	private IEnumerator FadeOut ()
	{
		// Starts fully black, holds for 0.5 s, then fades to clear over 0.5 s.
		op_fade.SetColor(Color.black,1);
		op_fade.SetActive(true);
		yield return new WaitForSeconds(0.5f);
    	float addtime = 0f;
    	float alpha = 0;
    	float interval = 0.5f;
    	while(interval >= addtime) {
    		addtime += Time.deltaTime;
    		alpha = Mathf.Lerp(1f, 0, addtime/interval);
    		op_fade.SetColor(alpha);
    		yield return null;
    	}
		if(Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.AdShowBanner();
			yield return null;
		}
		op_fade.SetColor(0);
		op_fade.SetActive(false);
		yield return null;
	}
	
	private IEnumerator OP2FadeIn ()
	{
		op_fade.SetColor(Color.black,0);
		op_fade.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		float addtime = 0f;
		float alpha = 0;
		float interval = 1.5f;
		while(interval >= addtime) {
			addtime += Time.deltaTime;
			alpha = Mathf.Lerp(0f, 1f, addtime/interval);
			op_fade.SetColor(alpha);
			yield return null;	
		}
		op_fade.SetColor(1);
		yield return null;	
		
		// A hint flag of 1 is cleared and sends the player to stage select; any other value goes
		// to the first tutorial.
		if(Session.GetInt("ヒントボタン") == 1)
		{
			Session.SetInt("ヒントボタン", 0);
			Application.LoadLevel("StageSelect");
		}
		else
			Application.LoadLevel("Tutorial1");
		yield return null;
	}
	
	public void DevilChange()
	{
		AudioController.StopMusic();
		minister.StopAndResetFrame();
		devil.Play("魔王縮小");
		// Each line's action starts the next line, moving the window to window_pos[0] for the
		// villain and window_pos[1] for the minister. Every line closes the window before the next
		// one except the second-to-last. The third line waits an extra 2 s before it appears, and
		// the reflect flash runs after the spell line.
		SetText(string.Empty,
		"魔王はレベルが１になった\n" +
		"カリスマ性が０になった\n" +
		"全ての呪文を忘れてしまった",
		()=>{text_window.position = window_pos[1].position;
		
		// Re-parenting the minister to its grandparent means it no longer moves with the parent
		// activated in _DevilMagicChage.
		minister.transform.parent = minister.transform.parent.parent;
		minister.Play("大臣右移動");
		minister.animation.Play("大臣右移動");
		SetText("ミニスター悪魔大臣", "魔王様。\nア魔ゾンで注文したクリスタルカーバンクル像が届きましてでございま…",
		()=>{AudioController.PlayMusic("オープニング2");
		minister.Play("大臣奥を見る");
		SetText("ミニスター悪魔大臣", "誰だ！？お前！！",
		()=>{
		devil.animation.Play("小魔王下移動");
		text_window.position = window_pos[0].position;
		SetText("魔王", "大臣！大変なことになっ…",
		()=>{text_window.position = window_pos[1].position;
		SetText("ミニスター悪魔大臣", "おのれくせ者！",
		()=>{
		devil.animation.Play("小魔王1マス下移動");
		text_window.position = window_pos[0].position;
		SetText("魔王", "ちょ、話を聞…",
		()=>{text_window.position = window_pos[1].position;
		minister.Play("大臣魔法");
		SetText("ミニスター悪魔大臣", "『カエレポート』",
		()=>{StartCoroutine(MagicReflectLight(
		()=>{AudioController.Play("カエレポート");
		blowoff_magick.SetActive(true);
		text_window.position = window_pos[0].position;
		
		devil.animation.Play("小魔王吹き飛ばし");
		SetText("魔王", "おのれジジィーーー！！！",
		()=>{AudioController.StopMusic(2f);
		minister.Play("大臣後ろを向く");
		text_window.position = window_pos[1].position;
		SetText("ミニスター悪魔大臣", "危ないところであった。\n魔王様の留守中に侵入者を許すとは…。",
		()=>{
		blowoff_magick.SetActive(false);
		SetText("ミニスター悪魔大臣","しかしあの娘…\n魔王様のコスプレの完成度は中々であったな。",
		()=>{SetText("ミニスター悪魔大臣","もしかしたら、われわれ魔族を脅かす存在に成長するやもしれぬ。",
		()=>{
		// The fade to the next scene starts as the minister walks off.
		StartCoroutine("OP2FadeIn");
		minister.Play("大臣下移動");
		minister.animation.Play("大臣下移動");
		}, false,0f);},true,0f);},false,0f);
		},false,0f);}));},false,0f);},false,0f);},false,0f);},false,0f);},false,2f);},false,0f);},false,0f);
	}

	private void AnimationEventTriggered (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int clip_frame)
	{
		tk2dSpriteAnimationFrame frame = clip.GetFrame(clip_frame);
		// Only frames tagged サンダー play a sound.
		if(frame.eventInfo == "サンダー")
			AudioController.Play("サンダー");
	}
	
	private void AnimationCompleted (tk2dSpriteAnimator animator,tk2dSpriteAnimationClip clip)
	{
		// The brave and effect animators share this handler. When the brave clip ends, the enemy
		// animation and the effect start; when the effect ends, the brave is reset and the effect
		// hides itself.
		if(clip.name == "勇者") {
			enemy.animation.Play();
			attack_effect.SetActive(true);
		}
		else if(clip.name == "勇者攻撃エフェクト") {
			brave.StopAndResetFrame();
			attack_effect.SetActive(false);
		}
	}
}
