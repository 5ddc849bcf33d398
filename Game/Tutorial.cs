/*
 * Runs a first-time tutorial when the "Tutorial" PlayerPrefs key is 0, and otherwise destroys
 * itself at Start. While active it sets the tutorial mission and play state, hides the HideShow
 * objects and disables the DisableEnable behaviours. It then reacts to messages: "on_next_page"
 * reveals pages by count, "aircraft_crash" fades out and restarts, and "on_tutorial_done" shows a
 * final page after two seconds. EndTutorial restores what was hidden or disabled, stores the key
 * as 1 and destroys the tutorial object.
 */
using com.ootii.Messages;
using UnityEngine;
using DG.Tweening;
using Application = UnityEngine.Application;
using PlayerPrefs = UnityEngine.PlayerPrefs;

public class Tutorial : MonoBehaviour
{
	public Mission TutorialMission;
	
	public GameObject Page1, Page2, Page3, Page4;
	
	public GameObject[] HideShow;
	
	public MonoBehaviour[] DisableEnable;
	
	public VehicleSelectionManager manager;
	
	private int currentPage = 0;

	void Start ()
	{
		if (PlayerPrefs.GetInt("Tutorial", 0) == 0) {
			
			Init();
			
			if (Analytics.gua != null) {
				Analytics.gua.sendEventHit("Tutorial", "Started", null, -1);
			}
			
			MessageDispatcher.AddListener("on_next_page", OnNext);
			MessageDispatcher.AddListener("on_tutorial_done", OnDone);
			MessageDispatcher.AddListener("aircraft_crash", OnReset);
			
			if (HideShow != null)
			{
				for (int i = 0; i < HideShow.Length; i++) {
					HideShow[i].SetActive(false);
				}
			}
			
			if (DisableEnable != null)
			{
				for (int i = 0; i < DisableEnable.Length; i++) {
					DisableEnable[i].enabled = false;
				}
			}
		} else {
			// The tutorial was already completed, so the object removes itself without registering
			// any listeners.
			Destroy(gameObject);
		}
	}
	
	private void OnDisable()
	{
		MessageDispatcher.RemoveListener("on_next_page", OnNext);
		MessageDispatcher.RemoveListener("on_tutorial_done", OnDone);
		MessageDispatcher.RemoveListener("aircraft_crash", OnReset);
	}
	
	private void OnDestroy()
	{
		// Listeners are removed on disable as well; re-enabling does not add them back, because
		// only Start registers them.
		OnDisable();
	}
	
	void OnReset(com.ootii.Messages.IMessage rMessage)
	{
		Page1.SetActive(false);
		Page2.SetActive(false);
		Page3.SetActive(false);
		
		currentPage = 0;
		
		// On a crash the pages are hidden and the count reset, then the screen fades out. FadeIn,
		// added to the fader callbacks, changes the vehicle, fades back in and re-runs Init.
		MessageDispatcher.SendMessage("hide_to_hangar", 1f);
		FaderPanel.Instance.CallBacks += FadeIn;
		FaderPanel.Instance.FadeOut();
	}
	
	void FadeIn()
	{
		FaderPanel.Instance.FadeIn();
		manager.ChangeVehicle();
		Init();
	}
	
	void Init()
	{
		TutorialMission.SetMission(new TutorialLevel(), false);
		GameHandler.State = PlayState.Tutorial;
		
		// "hide_all" is sent 0.1 s after the mission is set, not within the same call.
		Invoke("Hide", 0.1f);
	}
	
	void OnDone(com.ootii.Messages.IMessage rMessage)
	{
		Invoke("ShowFinal", 2f);
		
		if (Analytics.gua != null) {
			Analytics.gua.sendEventHit("Tutorial", "Finished", null, -1);
		}
	}
	
	void ShowFinal()
	{
		Page4.SetActive(true);
		
		Page4.transform.localScale = Vector3.zero;
		// Page4 pops in by scaling from zero to full size over 0.2 s.
		Page4.transform.DOScale(Vector3.one, 0.2f);
	}
	
	public void EndTutorial()
	{
		if (HideShow != null)
		{
			for (int i = 0; i < HideShow.Length; i++) {
				HideShow[i].SetActive(true);
			}
		}
		
		if (DisableEnable != null)
		{
			for (int i = 0; i < DisableEnable.Length; i++) {
				DisableEnable[i].enabled = true;
			}
		}
		
		// A stored 1 makes every later Start destroy the tutorial immediately.
		PlayerPrefs.SetInt("Tutorial", 1);
		Destroy(gameObject);
	}
	
	void OnNext(com.ootii.Messages.IMessage rMessage)
	{
		currentPage++;
		
		Debug.Log(currentPage);

		// Pages accumulate: message 1 shows Page1 and message 2 adds Page2. Message 3 changes
		// nothing visible, message 4 shows Page3, and message 5 or later hides it again.
		if (currentPage == 1) {
			Page1.SetActive(true);
		}
		
		if (currentPage == 2) {
			Page2.SetActive(true);
		}

		Page3.SetActive(currentPage == 4);
	}
	
	void Hide()
	{
		MessageDispatcher.SendMessage("hide_all");
	}
}
