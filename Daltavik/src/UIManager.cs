/*
 * Switches full-screen pages and stacked overlays. Pages are the direct children of root: ShowPage
 * activates the child with the matching name, hides every other active one and appends the name to
 * a history that Back walks backwards. Overlays are children of overlayRoot. Opening one makes it
 * current and pushes the previous current name, which HideOverlay restores after closing the top
 * overlay. The loading canvas fades in and out with DOTween. Initialize clears both histories and
 * is expected at scene start.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Daltavik.Database.Schema;

public class UIManager : MonoBehaviour
{
    static UIManager _instance;
    /// <summary>
    /// Found lazily with FindObjectOfType and cached. Unity's null check treats a destroyed
    /// instance as null, so a new scene's manager is looked up again. Returns null when the scene
    /// has none.
    /// </summary>
    public static UIManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIManager>();
            }

            return _instance;
        }
    }

    public GameObject root;
    public GameObject overlayRoot;
    public GameObject LoadCanvas;

    /// <summary>
    /// The overlay currently on top, or null when none is open.
    /// </summary>
    GameObject overlay;

    // NOTE: overlyay同士の呼び出しをした場合
    Stack<string> overlayStack = new Stack<string>();

    // NOTE: 順に表示したページ名を表す
    List<string> pageStack = new List<string>();

    /// <summary>
    /// Instances come from the scene, not from new.
    /// </summary>
    private UIManager()
    {
    }

    /// <summary>
    /// Initialize
    /// </summary>
    public void Initialize()
    {
        pageStack.Clear();
        overlayStack.Clear();
        this.overlay = null;
    }

    /// <summary>
    /// Change Page
    /// </summary>
    /// <param name="name"></param>
    /// <param name="data">Data for new page</param>
    public void ShowPage(string name, object data = null)
    {
        // DeckEdit goes through LoadPage so unit prefabs are cached before the page's Show runs.
        // The switch then happens some frames later.
        if (name == "DeckEdit")
        {
            StartCoroutine(LoadPage(name, data));
            return;
        }
        
        if (!root.activeInHierarchy)
        {
            root.SetActive(true);
        }

        // Every child must have an IUIPageController. Children that are already inactive are not
        // sent Hide. The name is recorded even when no child matches, and showing the same page
        // twice adds two entries.
        var pageLength = root.transform.childCount;
        for (int i = 0; i < pageLength; i++)
        {
            var page = root.transform.GetChild(i);
            if (page.name == name)
            {
                page.gameObject.SetActive(true);
                page.gameObject.GetComponent<IUIPageController>().Show(data);
            }
            else
            {
                if (page.gameObject.activeInHierarchy)
                {
                    page.gameObject.GetComponent<IUIPageController>().Hide();
                }
                page.gameObject.SetActive(false);
            }
        }
        pageStack.Add(name);
    }
    private IEnumerator LoadPage(string name, object data)
    {
        if (LoadCanvas != null)
        {
            LoadCanvas.SetActive(true);
        }

        ShowLoading();

        // Each unit's prefab is loaded one at a time from Resources under Prefabs/Unit. Names
        // already in the cache are skipped, so repeat visits and units sharing a prefab never
        // reach Dictionary.Add twice.
        var unitList = DataService.instance.connection.Table<MstUnit>();
        foreach (var v in unitList.ToList())
        {
            // Already cache
            if (DataService.instance.prefabCache.ContainsKey(v.prefab)) continue;

            var req = Resources.LoadAsync("Prefabs/Unit/" + v.prefab);
            yield return new WaitUntil(() => req.isDone);

            DataService.instance.prefabCache.Add(v.prefab, req.asset as GameObject);
        }

        if (!root.activeInHierarchy)
        {
            root.SetActive(true);
        }

        var pageLength = root.transform.childCount;
        for (int i = 0; i < pageLength; i++)
        {
            var page = root.transform.GetChild(i);
            if (page.name == name)
            {
                page.gameObject.SetActive(true);
                page.gameObject.GetComponent<IUIPageController>().Show(data);
            }
            else
            {
                if (page.gameObject.activeInHierarchy)
                {
                    page.gameObject.GetComponent<IUIPageController>().Hide();
                }
                page.gameObject.SetActive(false);
            }
        }

        // The history entry is added and loading hidden only after the switch, keeping the same
        // bookkeeping as ShowPage.
        pageStack.Add(name);
        HideLoading();
    }

    public void Back()
    {
        // Needs at least two history entries, because the target is the second-to-last name. For
        // example, a history of Title, StageQuestSelect returns to Title and leaves only Title.
        // The target gets OnBack instead of Show, and every other page gets Hide even if it is
        // already inactive.
        var targetName = pageStack[pageStack.Count - 2];

        var childLength = root.transform.childCount;
        for (int i = 0; i < childLength; i++)
        {
            var transform = root.transform.GetChild(i);
            if (transform.name == targetName)
            {
                transform.gameObject.SetActive(true);
                transform.gameObject.GetComponent<IUIPageController>().OnBack();
            }
            else
            {
                transform.gameObject.GetComponent<IUIPageController>().Hide();
                transform.gameObject.SetActive(false);
            }
        }
        pageStack.RemoveAt(pageStack.Count - 1);
    }

    public void ShowLoading()
    {
        LoadCanvas.SetActive(true);

        var cg = LoadCanvas.GetComponent<CanvasGroup>();
        // Alpha is reset to 0 so the 0.3 s fade always starts from transparent.
        cg.alpha = 0;
        cg.DOFade(1.0f, 0.3f);
    }
    public void HideLoading(Action closeAction = null)
    {
        var cg = LoadCanvas.GetComponent<CanvasGroup>();
        // The canvas is turned off and closeAction runs only when the fade completes, so callers
        // can chain a dialog after it.
        cg.DOFade(0.0f, 0.3f).OnComplete(() =>
        {
            LoadCanvas.SetActive(false);
            if (closeAction != null)
                closeAction();
        });
    }
    public void ShowOverlay(string name, object data = null)
    {
        // FindChild looks only at direct children of overlayRoot by name. The previous overlay is
        // pushed but left active, so overlays stack on screen.
        var transform = overlayRoot.transform.FindChild(name);
        transform.gameObject.SetActive(true);
        transform.gameObject.GetComponent<IOverlayUIContorller>().Show(data);
        if (overlay != null)
        {
            overlayStack.Push(overlay.name);
        }
        overlay = transform.gameObject;
    }
    public void ShowDialog(string text, Action callback = null)
    {
        var transform = overlayRoot.transform.FindChild("Dialog");
        transform.gameObject.SetActive(true);
        transform.gameObject.GetComponent<IOverlayUIContorller>().Show(new DialogOverlayComponent.DialogArguments
        {
            text = text,
            callback = callback
        });
        if (overlay != null)
        {
            overlayStack.Push(overlay.name);
        }
        overlay = transform.gameObject;
    }
    public void ShowConfirmDialog()
    {
        var transform = overlayRoot.transform.FindChild("ConfirmDialog");
        transform.gameObject.SetActive(true);
        transform.gameObject.GetComponent<IOverlayUIContorller>().Show(new DialogOverlayComponent.DialogArguments
        {
        });

        if (overlay != null)
        {
            overlayStack.Push(overlay.name);
        }
        overlay = transform.gameObject;
    }
    public void HideOverlay()
    {

        // Unity's bool conversion also treats a destroyed overlay as absent.
        if (overlay)
        {
            overlay.GetComponent<IOverlayUIContorller>().Hide();
            overlay.SetActive(false);
            overlay = null;

            // The previous overlay becomes current again without Show being called, since it was
            // never deactivated.
            if (overlayStack.Count != 0)
            {
                var transform = overlayRoot.transform.FindChild(overlayStack.Pop());
                overlay = transform.gameObject;
            }
        }
    }
}
