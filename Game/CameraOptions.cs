/*
 * At Start, if the CamSteady preference is missing or not 1, it swaps the sprite, turns off
 * AutoCam velocity following and unchecks the Toggle. SwitchVelocity saves the choice and applies
 * it.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class CameraOptions : MonoBehaviour {
    public AutoCam AutoCam;
	// Use this for initialization
	void Start () {
        // On a first run there is no key, so the setting counts as off and 0 is saved.
        if (!PlayerPrefs.HasKey("CamSteady") || PlayerPrefs.GetInt("CamSteady", 1) != 1) { 
            var swapSprite = GetComponent<SwapSprite>();
            if (swapSprite != null) swapSprite.Swap();
            SwitchVelocity(false);

            var toggle = GetComponent<UnityEngine.UI.Toggle>();
            if (toggle != null)
                toggle.isOn = false;
        }
            
    }
	
	public void SwitchVelocity (bool value) {

        PlayerPrefs.SetInt("CamSteady", value ? 1 : 0);
        AutoCam.m_FollowVelocity = value;
	}
}
