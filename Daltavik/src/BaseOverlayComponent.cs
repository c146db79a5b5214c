/*
 * Overlay base that fires Animator "show" and "hide" triggers; OnCloseAnimationFinish asks
 * UIManager to remove the overlay.
 */
using UnityEngine;

public abstract class BaseOverlayComponent : MonoBehaviour
{
    public virtual void Show(object data)
    {
        GetComponent<Animator>().SetTrigger("show");
    }

    public void OnClickClose()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Cancel);
        GetComponent<Animator>().SetTrigger("hide");
    }

    public void OnCloseAnimationFinish()
    {
        UIManager.instance.HideOverlay();
    }
}
