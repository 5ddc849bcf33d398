using UnityEngine;

/// <summary>
/// Keeps this object at the target's position every frame.
/// </summary>
public class FollowPosition : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}
