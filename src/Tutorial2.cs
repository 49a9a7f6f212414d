/*
 * Scripts the second tutorial scene the same way as the first. Start fades in with music,
 * StartAnimation plays the antique shop's legacy Animation, and lines queued through SetText pass
 * control along through their callbacks. AntiqueShopMoveCompleted is reached more than once and
 * uses bit flags to pick its step. The shop greets the player and hands over the weapon,
 * WeaponWindowCompleted explains the staff and sends the shop off, and the next call lets the
 * devil reply before TutorialFadeIn ends the scene.
 */
using UnityEngine;
using System;
using System.Collections;

public class Tutorial2 : MonoBehaviour {

    [SerializeField]
    [Header("チュートリアル1のオブジェクト", "UnityEditorからアタッチ")]
    private string header1;
    public Transform text_window;
    public Transform[] window_pos;
    public UILabel text_label;
    public tk2dSprite fade;
    public tk2dSpriteAnimator devil;
    public tk2dSpriteAnimator antique_shop;
    public GameObject weapon;
    public GameObject weapon_window;
    public Transform weapon_window_pos;

    string _text_label;
    System.Action _textaction;
    bool start_action;
    float text_interval;

    /// <summary>
    /// Bit flags for which AntiqueShopMoveCompleted step has run: 1 is the greeting, 2 the devil's
    /// reply, 4 a third call with nothing to do.
    /// </summary>
    int antiqe_moved;

    /// <summary>
    /// When set, TutorialFadeIn calls it and hides the parent instead of loading StageSelect.
    /// </summary>
    public Action EndAction
    {
        get;
        set;
    }

    void Awake()
    {      
     }

    IEnumerator Start()
    {
        yield return StartCoroutine("FadeOut");
        StartAnimation();
    }

    IEnumerator FadeOut()
    {
        MyException.SetColor(fade, Color.black, 1f);
        MyException.SetActive(fade, true);
        yield return new WaitForSeconds(0.5f);
		// Music starts half a second in, while the screen is still black.
		AudioController.PlayMusic("チュートリアル");
        float addtime = 0f;
        float alpha = 0f;
        const float interval = 0.5f;
        while (interval >= addtime)
        {
            addtime += Time.deltaTime;
            alpha = Mathf.Lerp(1f, 0f, addtime / interval);
            MyException.SetColor(fade, alpha);
            yield return null;
        }
		if (Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.AdShowBanner();
			yield return null;
		}
        MyException.SetColor(fade, 0f);
        MyException.SetActive(fade, false);
        yield return null;
    }

    /// <summary>
    /// Same contract as in the first tutorial. With start true, the window stays open and action
    /// runs after the 1.5 second pause; with false, it closes and waits 0.5 seconds more. interval
    /// delays the window opening.
    /// </summary>
    void SetText(string textdata, System.Action action = null, bool start = false, float interval = 0f)
    {
        // テキストとアクションをセットしてから、テキストをコルーチンでセット
        _text_label = textdata;
        _textaction = action;
        start_action = start;
        text_interval = interval;
        text_label.text = string.Empty;
        // Restarting by name keeps a single TextEffect reading the shared fields.
        StopCoroutine("TextEffect");
        StartCoroutine("TextEffect");
    }
    /// <summary>
    /// A 20-character line with start false takes interval plus 0.5 + 0.7 + 1.5 + 0.5 = 3.2 seconds
    /// before its callback.
    /// </summary>
    IEnumerator TextEffect()
    {
        yield return new WaitForSeconds(text_interval);
        MyException.SetActive(text_window, true);
        yield return new WaitForSeconds(0.5f);
        for (int n = 0; n < _text_label.Length; n++)
        {
            AudioController.Play("文字送り");
            text_label.text += _text_label[n];
            yield return new WaitForSeconds(0.035f);
        }
        yield return new WaitForSeconds(1.5f);
        if (start_action)
        {
            if (_textaction != null)
            {
                _textaction();
            }
        }
        else
        {
            MyException.SetActive(text_window, false);
            yield return new WaitForSeconds(0.5f);
            if (_textaction != null)
            {
                _textaction();
            }
        }
        yield return null;
    }

    void StartAnimation()
    {
        antique_shop.animation.Play();
    }

    /// <summary>
    /// Each call takes the first branch whose bit MyException.HasFlag reports as unset, and sets
    /// that bit. The first call runs AntiqueText, the second DevilText, the third only sets bit 4,
    /// and later calls do nothing.
    /// </summary>
    public void AntiqueShopMoveCompleted()
    {
        if (!MyException.HasFlag(antiqe_moved, 1))
        {
            antiqe_moved |= 1;
            AntiqueText();
        }
        else if (!MyException.HasFlag(antiqe_moved, 2))
        {
            antiqe_moved |= 2;
            DevilText();
        }
        else if (!MyException.HasFlag(antiqe_moved, 4))
        {
            antiqe_moved |= 4;
        }
    }

    void AntiqueText()
    {
        antique_shop.Play("骨董屋通常");
        text_window.position = window_pos[1].position;
        SetText("やあ、旅は順調かい？", () =>
        {
            SetText("おや、それは火のオーブだね。\nよし。じゃあこれをあげよう。", () =>
            {
                antique_shop.Play("骨董屋渡し");
                weapon.SetActive(true);
            }, false);
        }, false);
    }

    public void WeaponGetCompleted()
    {
        AudioController.Play("ゲット");
        // The window is moved to weapon_window_pos before its animation plays; this scene uses a
        // dedicated Transform instead of window_pos[2].
        weapon_window.transform.position = weapon_window_pos.position;
        weapon_window.animation.Play();
        weapon.SetActive(false);
    }

    public void WeaponWindowCompleted()
    {
        antique_shop.Play("骨董屋通常");
        // The window closes only around the devil's aside and for the last two lines; elsewhere
        // start true keeps it open.
        SetText("それは悪名高い大魔導士が\n使っていたとされる杖で", () =>
        {
            SetText("態度が大きくなってしまう\n呪いがかかっちゃうんだけど", () =>
            {
                SetText("おじょうちゃんには関係ないだろう。", () =>
                {
                    devil.Play("笑み");
                    text_window.position = window_pos[0].position;
                    SetText("（フッ、私に呪いは効かんからな。）", () =>
                    {
                        devil.Play("魔王待機");
                        antique_shop.Play("骨董屋説明");
                        text_window.position = window_pos[1].position;
                        SetText("それがあれば呪文を覚えなくても\nオーブをつけるだけで\n魔法が使えるようになるぞ。", () =>
                        {
                            SetText("ただし、\nMPはしっかり消費しちゃうけどね。", () =>
                            {
                                SetText("他にも魔法のオーブを手に入れたら\n魔法ボタンの横にある◁▷ボタンで\n切り替えができるから", () =>
                                {
                                    SetText("状況によって使い分けるといい。", () =>
                                    {
                                        antique_shop.Play("骨董屋通常");
                                        SetText("それじゃあ、気をつけるんだよ。", () =>
                                        {
                                            // Starts the shop's exit clip on its legacy Animation;
                                            // the next AntiqueShopMoveCompleted call goes on to
                                            // DevilText.
                                            antique_shop.animation.Play("骨董屋左移動");
                                        });
                                    });
                                }, true);
                            }, true);
                        }, true);
                    });
                });
            }, true);
        }, true);
    }

    void DevilText()
    {
        devil.Play("怒り");
        text_window.position = window_pos[0].position;
        SetText("フ、フンッ\n使ってやらんでもないわ。", () =>
        {
            StartCoroutine("TutorialFadeIn");
        });
    }

    /// <summary>
    /// Fades to black over 1.5 seconds after a 0.5 second hold, and passes that same interval to
    /// StopMusic.
    /// </summary>
    IEnumerator TutorialFadeIn()
    {
        MyException.SetColor(fade, Color.black, 0f);
        MyException.SetActive(fade, true);
        yield return new WaitForSeconds(0.5f);
        float addtime = 0f;
        float alpha = 0f;
        const float interval = 1.5f;
        AudioController.StopMusic(interval);
        while (interval >= addtime)
        {
            addtime += Time.deltaTime;
            alpha = Mathf.Lerp(0f, 1f, addtime / interval);
            MyException.SetColor(fade, alpha);
            yield return null;
        }
        MyException.SetColor(fade, 1f);
        yield return null;
        if(EndAction != null)
        {
            EndAction();
            MyException.SetActive(transform.parent, false);
        }
        else
        {
            Application.LoadLevel("StageSelect");
        }
    }

    public void OnSkip(UIButton skip)
    {
        skip.isEnabled = false;
        MyException.SetActive(text_window, false);
        // StopAllCoroutines does not touch Animation components, so the shop, weapon and weapon
        // window animations are stopped by hand before the fade.
        antique_shop.animation.Stop();
        weapon.animation.Stop();
        weapon_window.animation.Stop();
        StopAllCoroutines();
        StartCoroutine("TutorialFadeIn");
    }

}
