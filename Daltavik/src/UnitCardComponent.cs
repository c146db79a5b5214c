using UnityEngine;

public class UnitCardComponent : MonoBehaviour {

    /// <summary>
    /// 名前
    /// </summary>
	public string unitName;

    /// <summary>
    /// カード画像
    /// </summary>
	public Sprite card;

    /// <summary>
    /// コメント
    /// </summary>
    [TextArea(3,10)]
    public string comment;
}
