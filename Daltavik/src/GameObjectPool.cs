/*
 * Pools GameObjects under this object's transform: GetGameObject returns an inactive child when
 * one exists, otherwise instantiates the given prefab, runs the subclass's Initialize on it and
 * parents it here; DeleteGameObject deactivates an object and reparents it so a later call reuses
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲームオブジェクトのオブジェクトプール
/// </summary>
public abstract class GameObjectPool : MonoBehaviour {
    
    private Transform thisTransform;

    public GameObject prefab;

    void Awake() {
        this.thisTransform = transform;
    }

    /// <summary>
    /// オブジェクトの初期化処理
    /// </summary>
    protected abstract void Initialize(GameObject go);

    /// <summary> 
    /// ゲームオブジェクトを取得する
    /// </summary>
    /// <param name="prefab">プレハブ</param>
    /// <returns></returns>
    public GameObject GetGameObject(GameObject prefab) {
        List<GameObject> children = this.thisTransform.Children();
        foreach (GameObject child in children) {
            if (!child.activeInHierarchy) {
                // A reused child comes back still inactive and is not initialized again.
                return child;
            }
        }

        GameObject newObject = Instantiate(prefab);
        this.Initialize(newObject);
        newObject.transform.SetParent(this.thisTransform);

        return newObject;
    }

    /// <summary>
    /// ゲームオブジェクトを削除する（というかボール回収して再利用）
    /// </summary>
    public void DeleteGameObject(GameObject instance) {
        instance.SetActive(false);
        instance.transform.SetParent(this.thisTransform);
    }
}
