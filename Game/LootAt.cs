using UnityEngine;

public class LootAt : MonoBehaviour {
	
	public Transform target;
	public bool ReverseFacing ;
	
	// Use this for initialization
	void Start () {
		// Camera is looked up once; a camera tagged later is never picked up.
		target = GameObject.FindWithTag("MainCamera").transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(target == null){
			return;
		}
		if(ReverseFacing){
			// Reversed facing points the forward axis away from the camera, so camera-facing quads
			// show their front.
			transform.rotation = Quaternion.LookRotation(transform.position-target.position);
		}
		else {
			transform.LookAt(target);
		}
	}
}
