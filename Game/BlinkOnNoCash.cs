/*
 * Flashes the attached UI graphic whenever a "no_cash" message arrives, tweening its color toward
 * BlinkTo and back in yoyo loops.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class BlinkOnNoCash : MonoBehaviour {

	public Color BlinkTo = Color.white;

	public float Duration = 0.2f;

	/// <summary>
	/// With LoopType.Yoyo each loop is one leg, so the default 3 goes out, back, and out again.
	/// </summary>
	public int BlinkAmount = 3;

	private Tween t;

	private MaskableGraphic graphic;

	// Use this for initialization
	void Start () {
		MessageDispatcher.AddListener("no_cash", OnBlink);
		graphic= (MaskableGraphic) GetComponent(typeof(MaskableGraphic));
	}

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("no_cash", OnBlink);
	}

	void OnBlink(IMessage rMessage)
	{
		// A blink that is still running is completed before a new one starts, so repeated messages
		// restart the blink rather than stacking.
		if (t != null && t.IsPlaying())
		{
			t.Kill(true);
		}

		t= graphic.DOColor(BlinkTo, Duration).SetLoops(BlinkAmount, LoopType.Yoyo);
	}
}
