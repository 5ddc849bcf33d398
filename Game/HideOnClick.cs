/*
 * Deactivates Target when the pointer presses this UI element, or deactivates this object itself
 * when no Target is set.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class HideOnClick : MonoBehaviour , IPointerDownHandler {

	public GameObject Target;
	
	public void OnPointerDown(PointerEventData eventData)
	{
		if (Target)
		{
			Target.SetActive(false);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
