/*
 * Message dialog overlay. Show keeps the DialogArguments and replaces the label only for non-empty
 * text. OK and Cancel run callback or closeCallback before firing the "hide" trigger, and
 * OnCloseAnimationFinish asks UIManager to remove the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DialogOverlayComponent : MonoBehaviour, IOverlayUIContorller
{
    public class DialogArguments
    {
        public string text;
        public Action callback;
        public Action closeCallback;
    }

    public Text text;
    DialogArguments arg;

    public void Show(object data)
    {
        // `as` yields null for another type, and the next line then throws on arg.text.
        arg = data as DialogArguments;

        if (text != null && !string.IsNullOrEmpty(arg.text))
        {
            text.text = arg.text;
        }

        GetComponent<Animator>().SetTrigger("show");
    }

    public void Hide()
    {
    }

    public void OnClickCancel()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Cancel);

        if (arg != null && arg.closeCallback != null)
        {
            arg.closeCallback();
        }

        GetComponent<Animator>().SetTrigger("hide");
    }

    public void OnClickOK()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Cancel);

        if (arg != null && arg.callback != null)
        {
            // The callback runs before the hide animation starts, while the dialog is still shown.
            arg.callback();
        }

        GetComponent<Animator>().SetTrigger("hide");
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
