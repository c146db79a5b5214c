/*
 * Shows which deck MultipleDeckManager has selected, and on click moves the selection on with
 * Increment and shows the index it returns.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MultipleDeckView : MonoBehaviour {
    public Text text;

    void Start()
    {
        this.text.text = string.Format("デッキ{0}選択中", MultipleDeckManager.instance.index.ToString());
    }

    public void OnClick()
    {
        int index = MultipleDeckManager.instance.Increment();
        this.text.text = string.Format("デッキ{0}選択中", index.ToString());
    }
}
