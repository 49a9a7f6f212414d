/*
 * Instantiates a prefab and renames the copy to the prefab's own name, dropping the "(Clone)"
 * suffix Unity adds. It also changes a sprite's alpha through MyException.
 */
using UnityEngine;

/// <summary>
/// 共通で使う処理
/// </summary>
public static class PublicMethod
{
    /// <summary>
    /// プレハブからオブジェクトを作る(名前はプレハブと同じ)
    /// </summary>
    public static GameObject PrefabMake(GameObject prefab)
    {
        GameObject obj = (GameObject)Object.Instantiate(prefab);
        obj.name = prefab.name;
        return obj;
    }

    /// <summary>
    /// スプライトのアルファ値を変更
    /// </summary>
    public static void SetAlpha(tk2dSprite sprite, float alpha)
    {
        MyException.SetColor(sprite, alpha);
    }
}
