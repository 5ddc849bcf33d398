using UnityEngine;

/// <summary>
/// Switches every object in Objects on or off together.
/// </summary>
public class HideShowGroup : MonoBehaviour
{
    public GameObject[] Objects;

    public void Show()
    {
        Switch(true);
    }

    public void Hide()
    {
        Switch(false);
    }

    void Switch(bool value)
    {
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].SetActive(value);
        }
    }
}
