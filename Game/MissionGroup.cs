/*
 * Shows or hides all child missions when show_all or hide_all is sent. Hiding also removes each
 * mission's landmark, and showing sends radar_sweep.
 */
using UnityEngine;
using com.ootii.Messages;

public class MissionGroup : MonoBehaviour
{

    bool LockCheck = false;
    bool isShowing = true;

	// Use this for initialization
	void Start ()
	{
	    MessageDispatcher.AddListener("hide_all", OnHideAll);
	    MessageDispatcher.AddListener("show_all", OnShowAll);
	}

	void OnDestroy()
	{
		MessageDispatcher.RemoveListener("hide_all", OnHideAll);
		MessageDispatcher.RemoveListener("show_all", OnShowAll);
	}

    void OnNoBlips(IMessage rMessage)
    {
        LockCheck = true;
    }

    void OnShowAll(IMessage rMessage)
    {
        OnShowHide(true);
    }

    void OnHideAll(IMessage rMessage)
    {
        OnShowHide(false);
    }

    public void OnShowHide(bool v)
    {
        isShowing = v;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform c = transform.GetChild(i);
            c.gameObject.SetActive(v);

            if (!v)
            {
                // Every child is expected to carry a Mission component.
                Mission m = c.GetComponent<Mission>();
                m.Hide();
            }
        }

        if (v)
        {
            MessageDispatcher.SendMessage("radar_sweep");
        }
    }
}
