using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools are keyed by the prefab's instance ID, so each prefab has its own list. Lists only grow,
/// because released objects stay in them.
/// </summary>
public class ObjectPool : Singleton<ObjectPool> {

    // ゲームオブジェクトのプールを保持するためのディクショナリー
    private Dictionary<int, List<GameObject>> pooledGameObjects = new Dictionary<int, List<GameObject>>();


    /// <summary>
    /// 指定したプレハブのゲームオブジェクトを返す
    /// </summary>
    /// <param name="prefab">プレハブ</param>
    /// <param name="position">位置</param>
    /// <returns>プールに保存されていたゲームオブジェクト</returns>
    public static GameObject GetGameObject(GameObject prefab, Vector3 position) {
        return Singleton<ObjectPool>.Instance._GetGameObject(prefab, position, Quaternion.identity);
    }

    /// <summary>
    /// 指定したプレハブのゲームオブジェクトを返す
    /// </summary>
    /// <param name="prefab">プレハブ</param>
    /// <param name="position">位置</param>
    /// <param name="rotation">角度</param>
    /// <returns>プールに保存されていたゲームオブジェクト</returns>
    public static GameObject GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation) {
        return Singleton<ObjectPool>.Instance._GetGameObject(prefab, position, rotation);
    }

    /// <summary>
    /// 指定したプレハブのゲームオブジェクトを返す
    /// </summary>
    /// <param name="prefab">プレハブ</param>
    /// <param name="position">位置</param>
    /// <param name="rotation">角度</param>
    /// <returns>プールに保存されていたゲームオブジェクト</returns>
    public GameObject _GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation) {
        // プレハブのインスタンスIDを取得する
        int id = prefab.GetInstanceID();

        // ディクショナリーにプレハブのインスタンスIDが存在しない場合は、新規に追加する
        if (!pooledGameObjects.ContainsKey(id)) pooledGameObjects.Add(id, new List<GameObject>());

        // プレハブに関連付けされたプールを取得する
        List<GameObject> list = pooledGameObjects[id];

        // プールの中から非アクティブなゲームオブジェクトを返す
        GameObject go = null;
        for (int i = 0; i < list.Count; i++) {
            go = list[i];
            // The first instance that was itself released is reused; one that is only under an
            // inactive parent is still in use.
            if (!go.activeSelf) {
                go.transform.position = position;
                go.transform.rotation = rotation;
                // Position and rotation are set before activation, so OnEnable sees the new
                // placement.
                go.SetActive(true);
                return go;
            }
        }

        // プールから返却できるゲームオブジェクトがない場合
        // プレハブのインスタンスを新たに生成してアクティブにする
        go = Instantiate(prefab, position, rotation) as GameObject;
        // With no free instance, a new one is created active and kept in the pool.
        list.Add(go);
        return go;
    }

    /// <summary>
    /// 指定したゲームオブジェクトをプールに戻す
    /// </summary>
    /// <param name="go">ゲームオブジェクト</param>
    public static void ReleaseGameObject(GameObject go) {

        // Release only deactivates the object, which stays in its list to be handed out again. An
        // object not from the pool is just deactivated.
        Singleton<ObjectPool>.Instance._ReleaseGameObject(go);
    }


    /// <summary>
    /// 指定したゲームオブジェクトをプールに戻す
    /// </summary>
    /// <param name="go">ゲームオブジェクト</param>
    public void _ReleaseGameObject(GameObject go) {
        // ゲームオブジェクトを非アクティブ化する
        go.SetActive(false);
    }
}
