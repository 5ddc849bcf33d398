// Stand-in for the Google Universal Analytics component: the scene holds one, which sets the
// static gua on Awake; each event hit is recorded in Hits and logged, and nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public class Analytics : MonoBehaviour
{
    public static Analytics gua;

    /// <summary>
    /// Each hit as "category/action/label/value".
    /// </summary>
    public List<string> Hits = new List<string>();

    void Awake()
    {
        gua = this;
    }

    public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
    {
        string hit = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + eventValue;
        Hits.Add(hit);
        Debug.Log("Analytics: " + hit);
    }
}
