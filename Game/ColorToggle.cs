/*
 * Switches a UI graphic between its starting color and ToggleTo according to a bool; Inverse flips
 * which value restores the original.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ColorToggle : MonoBehaviour {

	private UnityEngine.UI.MaskableGraphic mg;

	public Color ToggleTo;

	private Color origin;

	public bool Inverse;

	// Use this for initialization
	void Start () {
		mg = (MaskableGraphic) GetComponent(typeof(MaskableGraphic));
		// The color captured here is the one restored when the effective value is true.
		origin = mg.color;
	}

	public void Toggle(bool value)
	{
		if ((Inverse ? (!value) : value))
		{
			mg.color = origin;
		}
		else
		{
			mg.color = ToggleTo;
		}
	}
}
