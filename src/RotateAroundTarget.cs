/*
 * Places the follow camera on a circle of radius rotationRadius around its target, turning the
 * angle currentRotation, in degrees, into x and z offsets. Each frame the current level picks a
 * camera setting that moves the angle, height and look-at rotation range toward that level's
 * values, and picks the follow mode, with LockZ from level 3 on. UpdateRotation then rewrites the
 * offsets from the angle.
 */
using UnityEngine;

[RequireComponent(typeof (UnityStandardAssets.Utility.FollowTarget))]
public class RotateAroundTarget : MonoBehaviour
{
	private UnityStandardAssets.Utility.FollowTarget m_followTarget;
    private UnityStandardAssets.Cameras.LookatTarget m_lookatTarget;
    [Range(0.0f, 360.0f)]
    public float rotationSpeed = 80.0f;
    public float rotationRadius = 4.5f;

    [Range(0.0f, 360.0f)]
    public float currentRotation = 220;

	private void Awake()
	{
		m_followTarget = GetComponent<UnityStandardAssets.Utility.FollowTarget>();
        m_lookatTarget = GetComponent<UnityStandardAssets.Cameras.LookatTarget>();

	}

	private void OnEnable()
	{
		// A direction of 0 leaves the angle unchanged and only recomputes the offsets from it.
		UpdateRotation(0f, 0f);
	}

	private void Update()
	{
        // Because the level is an integer, this branch covers level 2 only.
        if (PlayerManager.level>=2 && PlayerManager.level<3)
        {
            CameraSetting3rdPerson();
            m_followTarget.followMode = UnityStandardAssets.Utility.FollowTarget.FollowMode.Follow;
        }
        else if (PlayerManager.level>=3)
        {
            CameraSetting2D();                
            m_followTarget.followMode = UnityStandardAssets.Utility.FollowTarget.FollowMode.LockZ;
        }
        else
        {
            CameraSetting3rdPerson2();
            m_followTarget.followMode = UnityStandardAssets.Utility.FollowTarget.FollowMode.Follow;
        }
        


        UpdateRotation(0f, Time.deltaTime);
	}


    private void UpdateRotation(float rotateDir, float dt)
    {
        currentRotation += rotateDir * rotationSpeed * dt;
        currentRotation %= 360.0f;

        // For example, 180 degrees gives x about 0 and z -4.5, behind the target; 130 gives x
        // about 3.45 and z about -2.89; 90 gives x 4.5, the side view used from level 3 on.
        float rAngle = currentRotation * Mathf.Deg2Rad;
        m_followTarget.offset.x = rotationRadius * Mathf.Sin(rAngle);

        // In levels 3 and 4 the z offset is left as CameraSetting2D set it.
        if (PlayerManager.level<3)
        {
            m_followTarget.offset.z = rotationRadius * Mathf.Cos(rAngle);
        }        
    }

    private void CameraSetting3rdPerson()
    {
        // Turns at rotationSpeed degrees per second until it passes 180, so it can stop slightly
        // beyond that.
        if (currentRotation<180)
        {
            currentRotation += 1 * rotationSpeed * Time.deltaTime;
        }

        if (m_followTarget.offset.y<4)
        {
            m_followTarget.offset.y += 1* Time.deltaTime;
        }

        if (m_lookatTarget.m_RotationRange.x!= 55)
        {
            m_lookatTarget.m_RotationRange.x = 55;
        }
        
        if (m_lookatTarget.m_RotationRange.y < 360)
        {
            m_lookatTarget.m_RotationRange.y += 30 * Time.deltaTime;
        }
    }

    private void CameraSetting2D()
    {
        // Turns back at rotationSpeed until the angle is at or below 90, while the z offset rises
        // toward 3, giving a side view.
        if (currentRotation > 90)
        {
            currentRotation += -1 * rotationSpeed * Time.deltaTime;
        }

        if (m_followTarget.offset.y < 4)
        {
            m_followTarget.offset.y += 2 * Time.deltaTime;
        }

        if (m_followTarget.offset.z < 3)
        {
            m_followTarget.offset.z += 2 * Time.deltaTime;
        }

        if (m_lookatTarget.m_RotationRange.x > -10)
        {
            m_lookatTarget.m_RotationRange.x -= 10 * Time.deltaTime;
        }

        if (m_lookatTarget.m_RotationRange.y > 270)
        {
            m_lookatTarget.m_RotationRange.y -= 30 * Time.deltaTime;
        }
    }

    private void CameraSetting3rdPerson2()
    {
        // Level 1 jumps straight to its values instead of easing toward them.
        if (currentRotation != 130)
        {
           currentRotation = 130;
        }

        if (m_followTarget.offset.y != 2)
        {
            m_followTarget.offset.y = 2;
        }

        if (m_lookatTarget.m_RotationRange.x != 30)
        {
            m_lookatTarget.m_RotationRange.x = 30;
        }

        if (m_lookatTarget.m_RotationRange.y != 360)
        {
            m_lookatTarget.m_RotationRange.y = 360;
        }
    }
}
