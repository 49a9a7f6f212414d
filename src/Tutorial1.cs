/*
 * Scripts the first tutorial scene as a chain of dialogue lines. Start fades in from black, and
 * StartAnimation then queues lines with SetText, whose callback runs when a line finishes and
 * usually queues the next one. Some steps start an animation and stop; the sequence resumes when
 * the matching public Completed method is called, in the order slime, spear, antique shop, weapon,
 * weapon window, devil. TutorialFadeIn ends the scene, and OnSkip jumps straight to it.
 */
using UnityEngine;
using System;
using System.Collections;

public class Tutorial1 : MonoBehaviour {

    [SerializeField]
    [Header("チュートリアル1のオブジェクト", "UnityEditorからアタッチ")]
    private string header1;
    public Transform text_window;
    public Transform[] window_pos;
    public UILabel text_label;
    public tk2dSprite fade;
    public tk2dSpriteAnimator devil;
    public tk2dSprite devil_damage;
    public tk2dSpriteAnimator slime;
    public tk2dSprite slime_damage;
    public tk2dSpriteAnimator antique_shop;
    public Animation spear;
    public GameObject weapon;
    public GameObject weapon_window;
    public tk2dSprite item;

    /// <summary>
    /// Shared with TextEffect: SetText fills these fields and the running TextEffect coroutine
    /// reads them.
    /// </summary>
    string _text_label;
    System.Action _textaction;
    bool start_action;
    float text_interval;

    /// <summary>
    /// When set, TutorialFadeIn calls it and hides the parent object instead of loading the
    /// StageSelect scene.
    /// </summary>
    public Action EndAction
    {
        get;
        set;
    }

    static Action en;

    void Awake()
    {
        AnimationEvent e = new AnimationEvent();
        e.functionName = "StartEvent";
        
    }

    IEnumerator Start()
    {
        yield return StartCoroutine("FadeOut");
        StartAnimation();
    }

    /// <summary>
    /// Starts opaque black and holds for 0.5 seconds, then fades to clear over 0.5 seconds. It
    /// shows the banner if an AdManager exists, then hides the cover.
    /// </summary>
    IEnumerator FadeOut()
    {
        MyException.SetColor(fade, Color.black, 1f);
        MyException.SetActive(fade, true);
        yield return new WaitForSeconds(0.5f);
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
    /// With start true, the window stays open and action runs right after the 1.5 second pause.
    /// With start false, the window hides and waits another 0.5 seconds first. interval delays the
    /// window opening.
    /// </summary>
    void SetText(string textdata, Action action = null, bool start = false, float interval = 0f)
    {
        // テキストとアクションをセットしてから、テキストをコルーチンでセット
        _text_label = textdata;
        _textaction = action;
        start_action = start;
        text_interval = interval;
        text_label.text = string.Empty;
        // Stopping by name before restarting leaves a single TextEffect, so a line queued from a
        // callback replaces the one that called it instead of running beside it.
        StopCoroutine("TextEffect");
        StartCoroutine("TextEffect");
    }
    /// <summary>
    /// Timing for one line is interval, then 0.5 seconds, then 0.035 per character, then 1.5. For
    /// お母さんか！ (six characters, start false) that gives 0 + 0.5 + 0.21 + 1.5 + 0.5 = 2.71 seconds
    /// until its callback.
    /// </summary>
    IEnumerator TextEffect()
    {
        yield return new WaitForSeconds(text_interval);
        MyException.SetActive(text_window, true);
        yield return new WaitForSeconds(0.5f);
        for (int n = 0; n < _text_label.Length; n++)
        {
            AudioController.Play("文字送り");
            // Appends one character per step with a sound for each, which gives the typewriter
            // effect.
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

    /// <summary>
    /// The last line waits one second before its window opens and has an empty callback, so the
    /// dialogue pauses here until SlimeMoveCompleted is called.
    /// </summary>
    void StartAnimation()
    {
        devil.Play("怒り");
        text_window.position = window_pos[0].position;
        SetText("くそ〜大臣め、\nあれほど部屋に入る時は\nノックしろと…", () =>
        {
            SetText("お母さんか！", () =>
            {
                devil.Play("魔王待機");
                // Plays the slime's legacy Animation component, which is separate from the tk2d
                // clips played through devil.Play.
                slime.animation.Play("スライム移動");
                SetText("おい、そこのスライム。\nここはどこだ？", () =>
                {
                }, false, 1f);
            }, false);
        }, false);
    }

    /// <summary>
    /// Plays the hit clip, fades the devil_damage overlay from opaque to clear over 0.5 seconds,
    /// hides it and returns to the idle clip.
    /// </summary>
    IEnumerator DevilDamage()
    {
        devil.Play("魔王ダメージ");
        MyException.SetActive(devil_damage, true);
        float addtime = 0f;
        const float interval = 0.5f;
        while (addtime <= interval)
        {
            addtime += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, addtime / interval);
            MyException.SetColor(devil_damage, alpha);
            yield return null;
        }
        MyException.SetActive(devil_damage, false);
        yield return null;
        devil.Play("魔王待機");
        yield return null;
    }

    /// <summary>
    /// Fades the slime's damage overlay the same way as DevilDamage, then blinks the slime for 21
    /// frames before hiding it.
    /// </summary>
    IEnumerator SlimeDamage()
    {
        MyException.SetActive(slime_damage, true);
        slime.StopAndResetFrame();
        float addtime = 0f;
        const float interval = 0.5f;
        while(addtime <= interval)
        {
            addtime += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, addtime / interval);
            MyException.SetColor(slime_damage, alpha);
            yield return null;
        }
        MyException.SetActive(slime_damage, false);
        yield return null;

        // Counts frames, not seconds: addtime runs from 1 to 21. On frames 5, 10, 15 and 20 the
        // slime is drawn at half alpha; on the rest it is fully opaque.
        addtime = 0;
        while(addtime <= 20f)
        {
            addtime++;
            if(addtime %5f == 0)
            {
                MyException.SetColor(slime.Sprite, 0.5f);
            }
            else
            {
                MyException.SetColor(slime.Sprite, 1f);
            }
            yield return null;
        }

        MyException.SetActive(slime, false);
        yield return null;
    }

    /// <summary>
    /// Not called within this class; it runs the devil's hit reaction and two lines, then starts
    /// the spear animation.
    /// </summary>
    public void SlimeMoveCompleted(){
        AudioController.Play("ダメージ");
        StartCoroutine("DevilDamage");
        SetText("イタッ！", () =>
        {
            SetText("しまった！\n魔力もカリスマ性も下がって\nモンスターが言う事を聞かん。", () =>
            {
                spear.Play();
            }, false);
        }, false);
    }

    public void SpearMoveCompleted()
    {
        AudioController.Play("ダメージ");
        // The slime flash, the antique shop entrance and the tutorial music all start together
        // here.
        StartCoroutine("SlimeDamage");
        antique_shop.animation.Play();
        AudioController.PlayMusic("チュートリアル");
    }

    /// <summary>
    /// The window alternates between window_pos[0] for the devil's lines and window_pos[1] for the
    /// shop's lines. Every line passes false, so the window closes between them.
    /// </summary>
    public void AntiqueShopMoveCompleted()
    {
        antique_shop.Play("骨董屋通常");
        text_window.position = window_pos[1].position;
        SetText("大丈夫かい？おじょうちゃん。\n丸腰でこんな所にいると危ないぞ。", () =>
        {
            text_window.position = window_pos[0].position;
            SetText("フン…\nきさま旅商人の様だが、\n荷物からすると武器商人か？", () =>
            {
                text_window.position = window_pos[1].position;
                SetText("いやいや、私は骨董商だよ。\nでも専門は呪われたアイテムだから\n変わり者扱いされているけどね。", () =>
                {
                    text_window.position = window_pos[0].position;
                    devil.Play("笑み");
                    SetText("なかなか良い趣味ではないか。", () =>
                    {
                        text_window.position = window_pos[1].position;
                        SetText("うれしいねぇ。\n話のわかるおじょうちゃんだ。", () =>
                        {
                            SetText("呪われたアイテムには妖しくも\n吸い込まれそうな魅力があって\n実はコレクターも多いんだよ。", () =>
                            {
                                SetText("そうだ。\nお近づきの印にこれをあげよう。", () =>
                                {
                                    GetWeapon();
                                }, false);
                            }, false);
                        }, false);
                    }, false);
                }, false);
            }, false);
        }, false);
    }

    /// <summary>
    /// Uses window_pos[2], so window_pos needs at least three entries.
    /// </summary>
    void GetWeapon()
    {
        weapon_window.transform.position = window_pos[2].position;
        devil.Play("魔王待機");
        antique_shop.Play("骨董屋渡し");
        weapon.SetActive(true);
    }

    /// <summary>
    /// Hides the handed-over weapon and plays the weapon window's legacy Animation;
    /// WeaponWindowCompleted continues the dialogue.
    /// </summary>
    public void WeaponGetCompleted()
    {
        AudioController.Play("ゲット");
        weapon_window.animation.Play();
        weapon.SetActive(false);
    }

    public void WeaponWindowCompleted()
    {
        antique_shop.Play("骨董屋通常");
        // Only the last argument at the end of this chain is true, so the first line keeps the
        // window open; the rest close it between lines.
        SetText("本来呪われた武器は\n装備せずに\n鑑賞するものなんだけど、", () =>
        {
            SetText("それはたまにアイスキャンディーが\n食べたくなるだけの呪いだから\n丸腰よりはいいだろう。", () =>
            {
                devil.Play("笑み");
                text_window.position = window_pos[0].position;
                SetText("（フッ、私に呪いなど効きはしない）", () =>
                {
                    text_window.position = window_pos[1].position;
                    SetText("これからどこへいくんだい？", () =>
                    {
                        text_window.position = window_pos[0].position;
                        SetText("魔王城だ！", () =>
                        {
                            text_window.position = window_pos[1].position;
                            SetText("どうしてそんな危険な所に…", () =>
                            {
                                devil.Play("構え");
                                text_window.position = window_pos[0].position;
                                SetText("どうしてもだ。\n邪魔するものは人間だろうが\nモンスターだろうが蹴散らすのみ！", () =>
                                {
                                    text_window.position = window_pos[1].position;
                                    SetText("どうやらワケありのようだ。\nでは私から旅の心得を伝授しよう。", () =>
                                    {
                                        StartTutorial();
                                    }, false);
                                }, false);
                            }, false);
                        }, false);
                    }, false);
                }, false);
            }, false);
        }, true);
    }

    /// <summary>
    /// Every line passes true, so the window stays open through the whole lesson.
    /// </summary>
    void StartTutorial()
    {
        antique_shop.Play("骨董屋説明");
        devil.Play("魔王待機");
        SetText("まず、モンスターの倒し方は\n３通りだ。", () =>
        {
            SetText("一つ目は剣で攻撃。\n二つ目は踏んで攻撃だ。\nHPを０にすると倒せるぞ。", () =>
            {
                SetText("剣が効かない敵、\n踏めない敵もいるから\n時には逃げる事も重要だ。", () =>
                {
                    SetText("三つ目は魔法で攻撃だが、\nおじょうちゃんはまだ使えないようだ。", () =>
                    {
                        SetText("モンスターを倒すと\nお金を落とすから忘れずに回収しよう。", () =>
                        {
                            ItemTutorial();
                        }, true);
                    }, true);
                }, true);
            }, true);
        }, true);
    }

    /// <summary>
    /// Each callback changes the item sprite before the next line appears, so the sprite matches
    /// the orb that line names. The initial sprite shows during HP回復のオーブ, ブロック15 during MP回復のオーブ
    /// and ブロック16 during HP・MP回復のオーブ; then the item is hidden.
    /// </summary>
    void ItemTutorial()
    {
        SetText("次にアイテムについて。", () =>
        {
            SetText("道中にある宝箱は\n剣で開ける事が出来るぞ。", () =>
            {
                SetText("中には", () =>
                {
                    MyException.SetActive(item, true);
                    SetText("HP回復のオーブ", () =>
                    {
                        item.SetSprite("ブロック15");
                        SetText("MP回復のオーブ", () =>
                        {
                            item.SetSprite("ブロック16");
                            SetText("HP・MP回復のオーブ", () =>
                            {
                                MyException.SetActive(item, false);
                                SetText("が入ってるけど、\nモンスターが化けてる事もあるから\n気をつけて。", () =>
                                {
                                    SetText("それからもし魔法陣を見かけても\n触れちゃだめだよ。", () =>
                                    {
                                        SetText("あれはモンスターには\n力を与えるみたいだけど、\n人間には害だからね。", () =>
                                        {
                                            text_window.position = window_pos[0].position;
                                            // The one false in this block closes the window after
                                            // the devil's aside, before it reopens on the shop's
                                            // side.
                                            SetText("（そういえばそんなものもあったな。\nそこまでたどり着けば\n一時的に魔力が戻る可能性も…）", () =>
                                            {
                                                text_window.position = window_pos[1].position;
                                                SetText("しばらく進むと\n旅人たちが築いた石碑があって、", () =>
                                                {
                                                    SetText("そこまで行けば\nモンスターは出ないから安心だよ。", () =>
                                                    {
                                                        TutorialEnd();
                                                    }, true);
                                                }, true);
                                            }, false);
                                        }, true);
                                    }, true);
                                }, true);
                            }, true);
                        }, true);
                    }, true);
                }, true);
            }, true);
        }, true);
    }

    /// <summary>
    /// Every line uses the default start false. The last callback turns the devil around, switches
    /// to the walk clip and starts its legacy Animation; the scene then waits for
    /// DevilMoveCompleted.
    /// </summary>
    void TutorialEnd()
    {
        antique_shop.Play("骨董屋通常");
        SetText("とりあえずこのくらいかな。", () =>
        {
            SetText("私は世界中を飛び回ってるから、\nまた会う事もあるだろう。\n何かあれば、いつでも声をかけてくれ。", () =>
            {
                devil.Play("笑み");
                text_window.position = window_pos[0].position;
                SetText("人間にもなかなか役に立つ者もいるのだな。", () =>
                {
                    SetText("一応礼を言おう。\nさらばだ！", () =>
                    {
                        // A 180 degree turn about Y mirrors the devil, so the walk faces the other
                        // way.
                        devil.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                        devil.Play("歩き");
                        devil.animation.Play();
                    });
                });
            });
        });
    }

    public void DevilMoveCompleted()
    {
        antique_shop.Play("骨董屋呆れ");
        text_window.position = window_pos[1].position;
        SetText("呪い以上にやっかいな中二病だな…", () =>
        {
            StartCoroutine("TutorialFadeIn");
        });
    }

    /// <summary>
    /// Fades to black: a 0.5 second wait, then alpha 0 to 1 over 1.5 seconds while the music stops.
    /// After that it either calls EndAction or loads StageSelect.
    /// </summary>
    IEnumerator TutorialFadeIn()
    {
        MyException.SetColor(fade, Color.black, 0f);
        MyException.SetActive(fade, true);
        yield return new WaitForSeconds(0.5f);
        AudioController.StopMusic(1.5f);
        float addtime = 0f;
        float alpha = 0f;
        const float interval = 1.5f;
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
            // Hides the parent once control has passed to EndAction.
            MyException.SetActive(transform.parent, false);
        }
        else
        {
            Application.LoadLevel("StageSelect");
        }
    }

    /// <summary>
    /// StopAllCoroutines cancels any line being typed and the fade-out, so pending dialogue
    /// callbacks never run. The skip button is disabled so the fade cannot be started twice.
    /// </summary>
    public void OnSkip(UIButton skip)
    {
        skip.isEnabled = false;
        MyException.SetActive(text_window, false);
        StopAllCoroutines();
        StartCoroutine("TutorialFadeIn");
    }
}
