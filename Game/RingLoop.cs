/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class RingLoop : MonoBehaviour {

    void Start() {
        
    }

    void Update() {
        
    }
}
