/*
 * Spins the object every LateUpdate by each Speed value in degrees per second around the matching
 * local axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    public float SpeedX = 0.1f, SpeedY = 0.1f, SpeedZ = 0.1f;
    public bool Additive;
    public bool InitRotation;

    float resultX,
          resultY,
          resultZ;

	// Use this for initialization
	void Start () {
        if (InitRotation) {
            resultX = transform.localEulerAngles.x;
            resultY = transform.localEulerAngles.y;
            resultZ = transform.localEulerAngles.z;
        }
	}
	
	// Update is called once per frame
	void LateUpdate () {
        // Additive mode accumulates angles in its own fields and writes them whole, so it never
        // reads back localEulerAngles, which Unity can report in a different but equivalent form.
        // InitRotation seeds those fields from the starting rotation; without it, the first frame
        // jumps to near zero.
        if (Additive) {
            resultX += Time.deltaTime * SpeedX;
            resultY += Time.deltaTime * SpeedY;
            resultZ += Time.deltaTime * SpeedZ;
            transform.localEulerAngles = new Vector3(resultX, resultY, resultZ);
        }

        else {
            // Otherwise each frame adds its own step to the current angles; for example, SpeedY 90
            // at 60 fps adds 1.5 degrees per frame.
            resultX = ( Time.deltaTime * SpeedX);
            resultY = (Time.deltaTime * SpeedY);
            resultZ = (Time.deltaTime * SpeedZ);
            transform.localEulerAngles = new Vector3(
                transform.localEulerAngles.x + resultX,
                transform.localEulerAngles.y + resultY,
                transform.localEulerAngles.z + resultZ);
        }
	}
}
