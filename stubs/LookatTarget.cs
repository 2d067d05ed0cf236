// Replaces the Standard Assets component LookatTarget (UnityStandardAssets.Cameras), which no
// registry serves: it turns its object toward the target within a range of its first rotation.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class LookatTarget : MonoBehaviour
    {
        public Transform target;

        /// <summary>
        /// The pitch (x) and yaw (y) range in degrees, centred on the rotation that the object
        /// started with.
        /// </summary>
        public Vector2 m_RotationRange;
        private Quaternion m_OriginalRotation;

        private void Start()
        {
            m_OriginalRotation = transform.rotation;
        }

        private void LateUpdate()
        {
            Vector3 direction = Quaternion.Inverse(m_OriginalRotation) * (target.position - transform.position);
            float yaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            float pitch = Mathf.Atan2(-direction.y, new Vector2(direction.x, direction.z).magnitude) * Mathf.Rad2Deg;
            yaw = Mathf.Clamp(yaw, -m_RotationRange.y / 2, m_RotationRange.y / 2);
            pitch = Mathf.Clamp(pitch, -m_RotationRange.x / 2, m_RotationRange.x / 2);
            transform.rotation = m_OriginalRotation * Quaternion.Euler(pitch, yaw, 0);
        }
    }
}
