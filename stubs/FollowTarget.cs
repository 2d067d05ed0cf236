// Replaces the Standard Assets component FollowTarget (UnityStandardAssets.Utility), which no
// registry serves: it keeps its object at an offset from the target.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        /// <summary>
        /// LockZ, the side-on view, follows only the target's z and holds x and y at the offset.
        /// </summary>
        public enum FollowMode
        {
            Follow,
            LockZ
        }

        public Transform target;
        public Vector3 offset;
        public FollowMode followMode;

        private void LateUpdate()
        {
            transform.position = followMode == FollowMode.LockZ
                ? new Vector3(offset.x, offset.y, target.position.z + offset.z)
                : target.position + offset;
        }
    }
}
