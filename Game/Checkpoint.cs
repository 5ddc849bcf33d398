/*
 * Marks a point in the scene that counts trigger entries by colliders tagged "Player" and
 * announces itself as a landmark through MessageDispatcher. Awake takes one ID from
 * LandmarkID.Next, and both the "add" message from Show and the "remove" message from Hide carry
 * that same ID. PassTrough and isCurrent are only written here, through Init, Activate and
 * DeActivate, and the trigger.
 */
using UnityEngine;
using DG.Tweening;
using com.ootii.Messages;

public class Checkpoint : MonoBehaviour
{

	public CheckPointType Type = CheckPointType.CheckPoint;
	public CheckPointLocationType LocationType;

    public GameObject Beacon;

    public int PassTrough = 0;

    public bool isCurrent = false;

    private int landmarkID;

	void Awake ()
	{
		landmarkID = LandmarkID.Next;
	}

    public void Show() {
        MessageDispatcher.SendMessage(new LandmarkMessageEvent()
        {
            Type = "add",
            MarkID = this.landmarkID,
            Sender = this,
            CheckPointObj = this
        });

        this.gameObject.SetActive(true);
    }

    public void Hide() {

        MessageDispatcher.SendMessage(new LandmarkMessageEvent()
        {
            Type = "remove",
            MarkID = this.landmarkID,
            CheckPointObj = this
        });

        // Show does not turn the beacon back on, so ShowBeacon has to be called separately after
        // Show.
        HideBeacon();
        this.gameObject.SetActive(false);
    }

    public void ShowBeacon() {
        if (Beacon != null)
        {
            Beacon.SetActive(true);
        }
    }

    public void HideBeacon() {
        if (Beacon != null)
        {
            Beacon.SetActive(false);
        }
    }

    public void Init() {
        this.PassTrough = 0;
    }

    public void Activate() {
        this.isCurrent = true;
    }

    public void DeActivate() {
        this.isCurrent = false;
    }

    void OnTriggerEnter(Collider c) {
        if (c.tag=="Player") {
            // Every entry counts, so one player passing through twice gives 2 until Init resets
            // the count to 0.
            PassTrough++;
        }
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.white;
        Gizmos.DrawIcon(transform.position, "checkpoint.png");
    }


}
