/*
 * Page contract: show with untyped data, hide, and react to back.
 */
using UnityEngine;

public interface IUIPageController
{
    void Show(object data);
    void Hide();
    void OnBack();
}
