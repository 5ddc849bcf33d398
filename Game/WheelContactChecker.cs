using UnityEngine;

/// <summary>
/// HasContact turns true on any collision enter and false on any collision exit.
/// </summary>
public class WheelContactChecker : MonoBehaviour {
    public bool HasContact = false;

    void OnCollisionEnter(Collision c) {
        HasContact = true;
    }

    void OnCollisionExit(Collision c) {
        HasContact = false;
    }
}
