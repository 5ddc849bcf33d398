/*
 * Flips an Image between sprites A and B, with isA holding the sprite that shows after each
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
public class SwapSprite : MonoBehaviour {

    public Sprite A, B;
    public bool FirstA = true;
    Image Button;

    bool isA = true;

    void Awake()
    {
        Button = GetComponent<Image>();
    }
    void OnValidate()
    {
        Button = GetComponent<Image>();

        // Setting isA opposite to FirstA before Swap makes the image start on A when FirstA is
        // true, else on B.
        isA = !FirstA;
        Swap();
    }

    public void Swap()
    {
        Button.sprite = isA ? B : A;
        isA = !isA;
    }


    public void ToggleSwap(bool v)
    {
        // ToggleSwap(true) shows A and false shows B, whatever was showing before.
        isA = !v;
        Button.sprite = isA ? B : A;
        isA = !isA;
    }
}
