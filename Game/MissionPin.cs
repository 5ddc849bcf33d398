/*
 * Holds UI references for a mission marker: icon, pin, reward, time and mask.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionPin : MonoBehaviour
{
    public Image Icon;
    public Image Pin;
    public Text Reward;
    public Text Time;
    public RectTransform Mask;
}
