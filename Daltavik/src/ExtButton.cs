/*
 * A Button that, once held for longPressTime seconds of Unity frame time while active and
 * interactable, fires onLongPressed once and swallows the click that the release would give.
 * Releasing or leaving the button earlier stops the count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 長押しに対応したボタン。longPressTime より長く押すと onLongPressed を呼び、クリックは呼ばない
/// </summary>
public class ExtButton : Button
{
	public float longPressTime = 0.5f;
	public UnityEvent onLongPressed = new UnityEvent();

	bool pressing;
	bool longPressed;
	float pressTime;

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		pressing = true;
		// This is also cleared here, because a release outside the button sends no click that
		// would clear it.
		longPressed = false;
		pressTime = 0f;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		pressing = false;
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		pressing = false;
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		// 長押しした後はクリックしない
		if (longPressed)
		{
			longPressed = false;
			return;
		}
		base.OnPointerClick(eventData);
	}

	void Update()
	{
		if (!pressing || longPressed)
		{
			return;
		}
		pressTime += Time.deltaTime;
		if (pressTime >= longPressTime && IsActive() && IsInteractable())
		{
			longPressed = true;
			onLongPressed.Invoke();
		}
	}
}
