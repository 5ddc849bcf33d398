using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Takes effect from this object's Start. Scene loads before that point would still destroy
        // it.
        GameObject.DontDestroyOnLoad(gameObject);
    }
}
