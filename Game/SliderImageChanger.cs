/*
 * Picks one of three sprites for an image based on where the slider's value sits relative to
 * Margin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SliderImageChanger : MonoBehaviour {

    public Sprite Low,Mid, End;
    public Slider slider;

    public Image img;

    public float Margin = .3f;


	void Start () 
    {
        // The listener is added here and removed in OnDestroy, so only live sliders update the
        // image.
        slider.onValueChanged.AddListener(OnValue);
	}



    void OnDestroy()
    {
        slider.onValueChanged.RemoveListener(OnValue);
    }

    void OnValue(float v)
    {
        // On a 0–1 slider with Margin 0.3, a value under 0.3 shows Low, over 0.7 shows End, and
        // anything between shows Mid.
        if(slider.value < Margin)
        {
            img.sprite = Low;
            return;
        }

        if(slider.value > 1 - Margin)
        {
            img.sprite = End;
            return;
        }

        img.sprite = Mid;
    }

}
