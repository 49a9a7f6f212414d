/*
 * Types the villain's dialogue into a text window one character at a time, and Start hooks the
 * sprite animator's callbacks. SetText stores a line and its follow-up action, then restarts
 * TextEffect, which types the line, holds it, runs the action and hides the window. OnFront chains
 * three lines by making each next SetText the previous line's action.
 */
using UnityEngine;
using System.Collections;
using System;

public class Devil : BaseObject 
{
	public enum Acive
	{
		Off,
		On,
	}
	[Header("オブジェクト", "UnityEditorからアタッチ")]
	public string header;
	
	public tk2dSpriteAnimator devil;
	
	public GameObject attention;
	
	public Transform text_window;
	public UILabel name_label;
	public UILabel text_label;
	private string _textlabel;
	private Action _textaction;
	
	
	private void SetText (string namedata, string textdata, Action action)
	{
		name_label.text = namedata;
		_textlabel = textdata;
		_textaction = action;
		text_label.text = string.Empty;
		StopCoroutine("TextEffect");
		StartCoroutine("TextEffect");
	}
	
	private IEnumerator TextEffect ()
	{
		text_window.SetActive(true);
		// At 0.05 s per character, a 20-character line types in 1 s and then holds for 2 s.
		for (int i = 0; i < _textlabel.Length; i++) {
			text_label.text += _textlabel[i];
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(2f);
		// A chained SetText stops this run by name, so the hide below is skipped and the window
		// stays open for the next line.
		if(_textaction != null)
			_textaction();
		yield return new WaitForSeconds(0.5f);
		text_window.SetActive(false);
	}
	
	void Start ()
	{
		devil.AnimationCompleted = AnimationCompletedEvent;
		devil.AnimationEventTriggered = AnimationTriggerEvent;
	}
	
	void OnAttention (Acive active)
	{
		attention.SetActive(active == Acive.Off ? false : true);
	}
	
	void OnFront ()
	{
		devil.Play("魔王正面");
		SetText("魔王", "勇者をか弱い娘にして弱体化されるのだ。", 
			()=>{ SetText("魔王", "さらにレベルも１となり\nそのカリスマ性も失う事になるだろう。",
				()=>{ SetText("魔王", "そして私を脅かす存在も消え去るのだ。",	null);});});
	}
	
	
	void AnimationCompletedEvent (tk2dSpriteAnimator animator,tk2dSpriteAnimationClip clip)
	{
		
	}
	
	void AnimationTriggerEvent (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame)
	{
		tk2dSpriteAnimationFrame _frame = clip.GetFrame(frame);
		if (_frame.eventInfo == string.Empty)
			return;
	}
}
