/*
 * Shows the saved profile's nitro as a count text and a row of child Images, refreshing at Start
 * and on every "update_nitro" message.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class NitroUpdater : MonoBehaviour {

	UnityEngine.UI.Text Nitro;

	public UnityEngine.UI.Text TextCounter;
	
	private float currentValue;
	
	public Color Full= Color.green, Low= Color.red;
	
	private void ChangeDisplay()
	{
		// The child count is the maximum shown. For example, 3 nitro with 5 children reads "3/5",
		// colors children 0 to 2 along the Low-to-Full gradient and grays the other two.
		TextCounter.text = Mathf.Ceil(currentValue) + "/" + transform.childCount;
		
		for (int i=0; i < transform.childCount; i++) {
			
			Color target = Color.Lerp(Low, Full, (float) i / transform.childCount);
			
			transform.GetChild(i).GetComponent<Image>().color = ((i+1) > Mathf.Floor(currentValue)) ? Color.gray : target;
		}
	}

	// Use this for initialization
	void Start () {
		Nitro = GetComponent<UnityEngine.UI.Text>();
		
		com.ootii.Messages.MessageDispatcher.AddListener("update_nitro", OnUpdateNitro);
		// Called once directly so the display is correct before any message arrives.
		OnUpdateNitro(null);
	}

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("update_nitro", OnUpdateNitro);
	}

	void OnUpdateNitro(com.ootii.Messages.IMessage rMessage)
	{
		currentValue = GameHandler.Profile.Nitro;
		ChangeDisplay();
	}
}
