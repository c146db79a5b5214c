/*
 * Sets the sibling Text to the enable or disable color whenever the parent Button's interactable
 * flag changes, which UniRx checks every frame.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[ExecuteInEditMode]
public class ButtonTextColor : MonoBehaviour
{
    Button parent;
    public Color enable = Color.black;
    public Color disable = Color.gray;
    void Start()
    {
        var text = GetComponent<Text>();
        parent = GetComponentInParent<Button>();

        parent.ObserveEveryValueChanged(a => a.interactable).Subscribe(a => {
            text.color = a ? enable : disable;
        }).AddTo(gameObject);
    }

}
