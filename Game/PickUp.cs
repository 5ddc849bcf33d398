/*
 * A collectible that reacts when the player touches it. It disables its listed behaviours and its
 * collider, spins and shrinks, and then destroys itself. If its parent is a PickUpGroup, it
 * reports its ID there; the group assigns that ID by child index.
 */
using UnityEngine;
using DG.Tweening;

public class PickUp : MonoBehaviour
{
    public MonoBehaviour[] DisableOnDestroy;

    public int ID;

    public bool FollowOnTouch = true;

    PickUpGroup parent;

    void Start()
    {
        if(transform.parent != null)
            parent = transform.parent.GetComponent<PickUpGroup>();
    }

    void OnTriggerEnter(Collider c)
    {
        if(c.tag == "Player")
        {
            DestroyRing();
            if(FollowOnTouch)
                gameObject.AddComponent<FollowPosition>().target = c.transform;
            if (parent != null)
            {
                parent.PickUp(ID);
            }
        }
    }

    public void DestroyRing()
    {
        for (var i = 0; i < DisableOnDestroy.Length; i++)
        {
            DisableOnDestroy[i].enabled = false;
        }
        // With the collider off, the trigger cannot fire again during the two-second spin, so each
        // object reports only once.
        GetComponent<Collider>().enabled = false;
        // The object is destroyed when the one-second-longer rotation ends, not when the scale
        // tween ends.
        transform.DOLocalRotate(new Vector3(0, 1000, 0), 2, RotateMode.FastBeyond360).OnComplete(OnDestroyRing);
        transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 1);
    }

    void OnDestroyRing()
    {
        GameObject.Destroy(gameObject);
    }
}
