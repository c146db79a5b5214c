/*
 * Shows floating numbers for a unit. On damage or heal it spawns a text prefab under WorldCanvas
 * at the unit's position, raises it over one second with DOTween, then destroys it. When no object
 * named WorldCanvas exists at Start, nothing is shown.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UnitDamageUIController : MonoBehaviour
{
    private GameObject worldCanvas;
    public GameObject uiPrefab;
    public float yOffset;
    Vector3 canvasPosition;
    public float moveY = 0.5f;
    public Ease easeType = Ease.Linear;
    public Color healColor = Color.green;

    // Use this for initialization
    void Start()
    {
        this.worldCanvas = GameObject.Find("WorldCanvas");
        if (this.worldCanvas == null)
        {
            return;
        }

        canvasPosition = new Vector3();
    }

    void OnDamage(float damage)
    {
        // The cast truncates toward zero, so 12.9 shows as 12.
        StartCoroutine(this.StartOnDamage((int)damage, Color.white));
    }
    void OnHeal(float value)
    {
        // The absolute value is shown in healColor, so -35 displays as 35.
        StartCoroutine(this.StartOnDamage(Mathf.Abs((int)value), healColor));
    }

    private IEnumerator StartOnDamage(int damage, Color color)
    {
        // Without WorldCanvas there is nowhere to show the number.
        if (this.worldCanvas == null)
        {
            yield break;
        }
        // Generate UI
        var uiTextGameObject = Instantiate(uiPrefab);
        RectTransform uiTextRectTransform = uiTextGameObject.GetComponent<RectTransform>();

        var pos = transform.position;
        uiTextRectTransform.SetParent(this.worldCanvas.transform);
        uiTextRectTransform.localScale = Vector3.one;
        // World coordinates are divided by 0.025 to get canvas units. A unit at (2, 1) with
        // yOffset 0.5 lands at (80, 60). The shared canvasPosition is copied on assignment, so
        // overlapping popups don't affect each other.
        canvasPosition.Set(pos.x / 0.025f, (pos.y + yOffset) / 0.025f, 0);
        uiTextRectTransform.localPosition = canvasPosition;

        var text = uiTextGameObject.GetComponent<Text>();
        text.text = damage.ToString();
        text.color = color;
        uiTextRectTransform.DOLocalMoveY((pos.y + yOffset + moveY) / 0.025f, 1.0f).SetEase(easeType);
        yield return new WaitForSeconds(1.0f);
        Destroy(uiTextGameObject);
    }
}
