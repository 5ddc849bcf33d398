// Stand-in for Unity Standard Assets' AutoCam: a follow camera that keeps to its target's position
// and rotation, and takes the object tagged "Player" whenever its target is gone or inactive;
// m_FollowVelocity is kept as set.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public Transform m_Target;
        public bool m_FollowVelocity;

        void LateUpdate()
        {
            if (m_Target == null || !m_Target.gameObject.activeInHierarchy)
            {
                GameObject player = GameObject.FindWithTag("Player");
                if (player == null)
                {
                    return;
                }
                m_Target = player.transform;
            }
            transform.position = m_Target.position;
            transform.rotation = m_Target.rotation;
        }
    }
}
