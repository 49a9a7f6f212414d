/*
 * Gives each T a lazily found instance: the first read of Instance searches the loaded objects and
 * caches the result.
 */
using UnityEngine;

/// <summary>
/// シーンに一つだけ置くコンポーネントの基底クラス.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// 読み込まれているシーンのインスタンス(シーンに無ければnull).
    /// シーンが変わって破棄されたら探し直す.
    /// </summary>
    public static T Instance
    {
        get
        {
            // Unity's == treats a destroyed object as null, so after a scene change the next read
            // searches again. When none is found, it returns null and searches again on every
            // read.
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
}
