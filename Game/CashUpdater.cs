/*
 * Shows the profile's cash in a Text as an eight-digit zero-padded number and counts it toward
 * GameHandler.Profile.Cash over one second. The count runs whenever "update_cash" arrives or the
 * object is enabled, unless ManualUpdate is set, in which case only an explicit UpdateCash call
 * animates it.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CashUpdater : MonoBehaviour {
	
	private UnityEngine.UI.Text cash;

	private Tween t;

	private int currentCash;
	
	public bool ManualUpdate;

	// Use this for initialization
	void Awake () {
		MessageDispatcher.AddListener("update_cash", OnUpdateCash);
	}

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("update_cash", OnUpdateCash);
	}
	
	void Start ()
	{
		cash = GetComponent<Text>();

		// D8 pads to eight digits, so 1234 shows as 00001234.
		cash.text = (GameHandler.Profile.Cash).ToString("D8");
	}

	void OnEnable()
	{
		if (!ManualUpdate)
		{
			UpdateCash();
		}
	}

	void OnUpdateCash(IMessage rMessage)
	{
		if (ManualUpdate) return;

		UpdateCash();
	}

	public void UpdateCash()
	{
		// Awake and OnEnable run before Start assigns cash, hence the null guard on the first
		// enable.
		if (cash == null) return;

		// The count starts from whatever is displayed, parsed back from the text. For example
		// "00000120" gives 120, so an interrupted count resumes from the shown value.
		currentCash= int.Parse(cash.text);

		if (t != null && t.IsPlaying())
		{
			t.Kill(true);
		}

		t= DOTween.To(()=> currentCash, x=> currentCash= x, GameHandler.Profile.Cash, 1f)
		           .OnUpdate(OnUpdateText);
	}

	void OnUpdateText()
	{
		cash.text= currentCash.ToString("D8");
	}
}
