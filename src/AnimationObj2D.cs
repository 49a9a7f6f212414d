/*
 * Bundles a GameObject's Transform, tk2dSpriteAnimator and tk2dSprite, looked up once in the
 * constructor, so callers can move the object, play or test clips by name and change sprite alpha
 * through one wrapper.
 */
using UnityEngine;

/// <summary>
/// 2Dアニメーションするオブジェクト(スプライトとアニメーターをまとめたもの)
/// </summary>
public class AnimationObj2D
{
    public Transform CacheTransform { get; private set; }
    public tk2dSpriteAnimator Animation2D { get; private set; }
    public tk2dSprite Sprite2D { get; private set; }

    public Vector3 Position
    {
        get { return CacheTransform.position; }
        set { CacheTransform.position = value; }
    }

    /// <summary>
    /// Components added to obj later are not seen; a missing one leaves its property null, and the
    /// methods that use it then throw.
    /// </summary>
    public AnimationObj2D(GameObject obj)
    {
        CacheTransform = obj.transform;
        Animation2D = obj.GetComponent<tk2dSpriteAnimator>();
        Sprite2D = obj.GetComponent<tk2dSprite>();
    }

    /// <summary>
    /// 指定のアニメーションを再生中か
    /// </summary>
    public bool AnimationIsPlaying(string name)
    {
        return Animation2D.IsPlaying(name);
    }

    /// <summary>
    /// 指定のアニメーションを再生
    /// </summary>
    public void AnimationPlay(string name)
    {
        Animation2D.Play(name);
    }

    /// <summary>
    /// スプライトのアルファ値を変更
    /// </summary>
    public void SetSpriteColor(float alpha)
    {
        MyException.SetColor(Sprite2D, alpha);
    }
}
