/*
 * Draws a top-down radar of blips around the player. Blips are created on add messages and faded
 * out on remove messages, matched by MarkID. They hang under the first child, which rotates with
 * the player's yaw. Each frame sets each blip's position from its horizontal offset to the player
 * divided by Ratio, capped at DisplayRadius, and scales it by distance. ReScale steps the zoom
 * multiplier from 1 to 4 and tweens Ratio to InitRatio times that multiplier.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using com.ootii.Messages;

[RequireComponent(typeof(CanvasGroup))]
public class Radar : MonoBehaviour
{
    public GameObject BlipPrefab;

    public float DisplayRadius = 100f;
    public float Ratio = 15f;
    public float InitRatio = 15f;
    public float BlipMinScale = 0.5f;
    public float BlipMaxScale = 2f;

    public Text ZoomText;

    /// <summary>
    /// Zoom multiplier, cycling through 1 to 4.
    /// </summary>
    float scaleFactor = 1;

    Transform player;
    List<Blip> blips;
    Transform rotator;

    /// <summary>
    /// The zoom tween in flight, killed before a new one starts so two tweens never drive Ratio at
    /// once.
    /// </summary>
    Tween t;

    void Awake()
    {
        com.ootii.Messages.MessageDispatcher.AddListener("add", OnAddBlip);
        com.ootii.Messages.MessageDispatcher.AddListener("remove", OnRemoveBlip);
        com.ootii.Messages.MessageDispatcher.AddListener("vehicle_set", OnPlayerUpdate);
        blips = new List<Blip>();
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener("add", OnAddBlip);
        MessageDispatcher.RemoveListener("remove", OnRemoveBlip);
        MessageDispatcher.RemoveListener("vehicle_set", OnPlayerUpdate);
    }

    void Start()
    {
        OnPlayerUpdate(null);
        rotator = this.transform.GetChild(0);
        // InitRatio takes the inspector Ratio at Start, so zoom levels are multiples of the
        // starting Ratio.
        InitRatio = Ratio;
    }

    void OnPlayerUpdate(IMessage rMessage)
    {
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        if (go != null)
        {
            player = go.transform;
        }
    }

    void OnRemoveBlip(IMessage e)
    {
        var evt = e as LandmarkMessageEvent;

        if (blips.Count < 1)
        {
            return;
        }

        Blip blip = null;
        for (int i = 0; i < blips.Count; i++)
        {
            // Only the first blip with a matching MarkID is removed.
            if (blips[i].MarkID == evt.MarkID)
            {
                blip = blips[i];
                break;
            }
        }
        if (blip != null)
        {
            // The blip stays in the list during the one-second fade and is still placed by Update;
            // empty is sent once the last blip is gone.
            blip.GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(() =>
            {
                GameObject.Destroy(blip.gameObject);
                blips.Remove(blip);
                if (blips.Count == 0)
                {
                    MessageDispatcher.SendMessage("empty");
                }
            });
        }
    }

    void OnAddBlip(IMessage e)
    {
        var evt = e as LandmarkMessageEvent;

        var blip = GameObject.Instantiate(BlipPrefab);
        blip.transform.SetParent(this.transform.GetChild(0), false);
        var Img = blip.GetComponent<Image>();
        var blipComp = blip.AddComponent<Blip>();

        // MissionObj wins over CheckPointObj; if neither is set, WorldPosition keeps its default
        // of zero, the world origin.
        if (evt.MissionObj != null)
        {
            // The icon sprite index is the enum's integer value.
            blip.transform.FindChild("Icon").GetComponent<Image>().sprite = PrefabManager.Instance.GetIcon((int)evt.MissionObj.Type);
            switch (evt.MissionObj.Type)
            {
                case MissionType.CheckPoint:
                    Img.color = PrefabManager.Instance.GetColor(0);
                    break;
                case MissionType.Ring:
                    Img.color = PrefabManager.Instance.GetColor(1);
                    break;
                case MissionType.Deliver:
                    Img.color = PrefabManager.Instance.GetColor(2);
                    break;
                case MissionType.Drop:
                    Img.color = PrefabManager.Instance.GetColor(3);
                    break;
                case MissionType.TimeAttack:
                    Img.color = PrefabManager.Instance.GetColor(4);
                    break;
                // None keeps the prefab's own colour.
                case MissionType.None:
                    break;
                default:
                    break;
            }

            blipComp.WorldPosition = evt.MissionObj.gameObject.transform.position;
        }
        else if (evt.CheckPointObj != null)
        {
            blip.transform.FindChild("Icon").GetComponent<Image>().sprite = PrefabManager.Instance.CheckPoint;
            blipComp.WorldPosition = evt.CheckPointObj.gameObject.transform.position;
        }

        blipComp.MarkID = evt.MarkID;
        // Alpha starts at 0 and rises to 1 over one second.
        var cg = blip.AddComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.DOFade(1, 1);
        blips.Add(blipComp);
    }

    void Update()
    {
        if (player == null)
        {
            return;
        }
        // The blip container turns with the player's yaw, so the radar stays heading-up.
        rotator.localEulerAngles = new Vector3(0, 0, player.localEulerAngles.y);
        foreach (Blip blip in blips)
        {
            // Only x and z are used, so height differences do not affect the radar.
            Vector2 p = new Vector2(player.position.x, player.position.z);
            Vector2 p2 = new Vector2(blip.WorldPosition.x, blip.WorldPosition.z);
            Vector3 dir = p2 - p;
            // With Ratio 15, a blip 3000 units away gives distance 200, so d is 2 and its position
            // is capped at radius 100; a blip 300 units away gives 20, so d is 0.2, clamped up to
            // scale 0.5.
            float distance = Vector2.Distance(p, p2) / Ratio;

            float d = distance / DisplayRadius;
            d = Mathf.Clamp(d, BlipMinScale, BlipMaxScale);
            blip.transform.localScale = new Vector3(d, d, 1);

            dir.Normalize();
            dir = dir * (distance > DisplayRadius ? DisplayRadius : distance);
            blip.transform.localPosition = dir;
            // Counter-rotating cancels the container's turn, so the icons stay upright.
            blip.transform.localEulerAngles = new Vector3(0, 0, -player.localEulerAngles.y);
        }
    }

    public void ReScale()
    {
        if (t != null && t.IsPlaying())
        {
            t.Kill();
        }

        // Each call steps the multiplier 1, 2, 3, 4 and then back to 1.
        scaleFactor++;
        if (scaleFactor > 4)
        {
            scaleFactor = 1;
        }

        // A larger Ratio shrinks screen distances, zooming out; for example, InitRatio 15 at step
        // 3 tweens Ratio to 45 over half a second.
        t = DOTween.To(() => Ratio, x => Ratio = x, InitRatio * scaleFactor, 0.5f);

        if (ZoomText != null)
        {
            ZoomText.text = "x" + scaleFactor;
        }
    }
}
