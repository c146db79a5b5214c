/*
 * Transform helpers that list the direct children's GameObjects in sibling order, without going
 * deeper, and set the world position either whole or only its X.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TransformExtention
{
    /// <summary>
    /// 直下の子オブジェクトを順番に取得
    /// </summary>
    public static List<GameObject> Children(this Transform transform)
    {
        var children = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i).gameObject);
        }
        return children;
    }

    /// <summary>
    /// ワールド座標のXだけを変更
    /// </summary>
    public static void SetPositionX(this Transform transform, float x)
    {
        var position = transform.position;
        // position returns a struct copy, so its x can't be set in place; the vector is rebuilt
        // with y and z kept.
        transform.position = new Vector3(x, position.y, position.z);
    }

    /// <summary>
    /// ワールド座標を変更
    /// </summary>
    public static void SetPosition(this Transform transform, float x, float y, float z)
    {
        transform.position = new Vector3(x, y, z);
    }
}
