/*
 * Turns on underwater fog while this object's trigger overlaps a collider tagged "Water", and
 * turns fog off on exit.
 */
using UnityEngine;

public class UnderWater : MonoBehaviour {

	public Color fogColor = new Color(0.0f, 0.4f, 0.7f, 0.6f); // Underwater fog
	public float fogDensity = 0.04f; // Underwater fog density

    Material Skybox;

    bool fog;

    public float StartDistance, EndDistance;

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Water" )
        {
            RenderSettings.fog = true;
            RenderSettings.fogColor = fogColor;
            RenderSettings.fogDensity = fogDensity;
            // Start and end distances apply only in linear fog mode, and density only in the
            // exponential modes; RenderSettings.fogMode is not set here.
            RenderSettings.fogStartDistance = StartDistance;
            RenderSettings.fogEndDistance = EndDistance;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Water") { 
            RenderSettings.fog = false;
        }
    }
}
