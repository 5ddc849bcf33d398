/*
 * Opens URL with Application.OpenURL as soon as the pointer presses this UI element, not on
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenLink : MonoBehaviour, IPointerDownHandler
{
	public string URL = "https://play.google.com/store/apps/developer?id=ExampleStudio";
	
	public void OnPointerDown(PointerEventData eventData)
	{
		Application.OpenURL(URL);
	}
}
