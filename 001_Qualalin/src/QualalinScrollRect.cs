using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ScrollRect that reports a drag under way, and goes back to the top of its list on the frame
/// after the list was updated.
/// </summary>
public class QualalinScrollRect : ScrollRect
{
	public bool IsListUpdate { get; set; }
	public bool IsDrag { get; private set; }

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		IsDrag = true;
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		IsDrag = false;
	}

	void LateUpdate()
	{
		if (!IsListUpdate) return;
		IsListUpdate = false;
		verticalNormalizedPosition = 1.0f;
	}
}
