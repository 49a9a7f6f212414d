/*
 * Static helpers shared across the game: an enum flag test, tk2dSprite colour and alpha setters
 * built on one Color helper, a component active toggle, renderer toggles over whole hierarchies,
 * rigidbody gravity and launch helpers, and a debug line. The overloads that take an alpha go
 * through SetColor(Color, float), which changes only the a channel.
 */
using UnityEngine;
using System;

/// <summary>
/// 拡張メソッドと共通処理
/// </summary>
public static class MyException
{
    /// <summary>
    /// フラグのどれか一つでも立っているか
    /// </summary>
    public static bool HasFlag<T>(T value, T flag) where T : struct, IConvertible
    {
        // Both values are converted to long so any enum base type works. The result is true when
        // they share at least one bit: 0b0110 with 0b0010 gives true, and a zero flag always gives
        // false.
        return (Convert.ToInt64(value) & Convert.ToInt64(flag)) != 0;
    }

    /// <summary>
    /// スプライトのアルファ値を変更
    /// </summary>
    public static void SetColor(this tk2dSprite sprite, float alpha)
    {
        sprite.color = SetColor(sprite.color, alpha);
    }

    /// <summary>
    /// スプライトの色を変更
    /// </summary>
    public static void SetColor(this tk2dSprite sprite, Color color)
    {
        sprite.color = color;
    }

    /// <summary>
    /// スプライトの色とアルファ値を変更
    /// </summary>
    public static void SetColor(this tk2dSprite sprite, Color color, float alpha)
    {
        sprite.color = SetColor(color, alpha);
    }

    /// <summary>
    /// アルファ値を変えた色を返す
    /// </summary>
    public static Color SetColor(Color color, float alpha)
    {
        // Color is a struct, so this edits the copy passed in and returns it, leaving the caller's
        // variable unchanged.
        color.a = alpha;
        return color;
    }

    /// <summary>
    /// コンポーネントのオブジェクトの表示・非表示
    /// </summary>
    public static void SetActive(this Component component, bool active)
    {
        component.gameObject.SetActive(active);
    }

    /// <summary>
    /// 重力のオンオフ(オフの時は止めて指定の軸を固定、オンの時は指定の軸とXYの固定を外して落ちる状態に戻す)
    /// </summary>
    public static void SetGravity(Rigidbody rigidbody, bool gravity, RigidbodyConstraints constraints)
    {
        rigidbody.useGravity = gravity;
        if (gravity)
        {
            // Turning gravity on clears the given constraints plus the X and Y position locks and
            // leaves the others, such as rotation locks. For example, passing FreezePositionZ
            // frees Z, X and Y.
            rigidbody.constraints &= ~(constraints | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY);
        }
        else
        {
            // Turning gravity off first zeroes the velocity so the body stops where it is, then
            // adds the given locks on top of the existing ones.
            rigidbody.velocity = Vector3.zero;
            rigidbody.constraints |= constraints;
        }
    }

    /// <summary>
    /// 指定の方向へ吹き飛ばす(zroteはZ軸の回転角度)
    /// </summary>
    public static void ZRoteBlowOff(GameObject obj, Vector3 dir, float power, float zrote = 0f)
    {
        // Velocity is set only when a rigidbody exists. Because dir is normalized, power alone
        // sets the speed, and a zero dir gives zero velocity. The Z turn is applied in either
        // case, on top of the current local rotation.
        if (obj.rigidbody != null)
        {
            obj.rigidbody.velocity = dir.normalized * power;
        }
        obj.transform.localRotation *= Quaternion.Euler(0f, 0f, zrote);
    }

    /// <summary>
    /// オブジェクトと子の描画をオン
    /// </summary>
    public static void Enable(GameObject obj)
    {
        // The true argument includes inactive children, so their renderers are switched too;
        // active states are left as they are.
        foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
        {
            r.enabled = true;
        }
    }

    /// <summary>
    /// オブジェクトと子の描画をオフ
    /// </summary>
    public static void Disable(GameObject obj)
    {
        foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
        {
            r.enabled = false;
        }
    }

    /// <summary>
    /// デバッグ用の線を表示
    /// </summary>
    public static void MyLineDrow(GameObject obj, Vector3 start, Vector3 end)
    {
        // Draws in red for a single frame, since no duration is given.
        Debug.DrawLine(start, end, Color.red);
    }
}
