// Stand-in for the Google Universal Analytics component: the scene holds one, which sets the
// static gua on Awake; each event hit is logged, and nothing leaves the machine.
using UnityEngine;

public class Analytics : MonoBehaviour
{
    public static Analytics gua;

    void Awake()
    {
        gua = this;
    }

    public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
    {
        string hit = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + eventValue;
        Debug.Log("Analytics: " + hit);
    }
}
