/*
 * Public methods switch this GameObject on or off, for example from UI events.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour {

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
