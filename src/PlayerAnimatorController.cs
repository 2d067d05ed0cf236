/*
 * Moves and animates the runner: forward speed builds up to a limit, the sideways position eases
 * between three lanes, and jumps, drops and sounds depend on PlayerManager's static level and
 * flags. Physics callbacks keep a list of supporting colliders that decides m_isGrounded, and
 * hitting an obstacle marks the player dead and sets the shared gameOver flag. Update turns
 * keyboard input and SwipeManager's static flags into input flags, then CharacterMovement applies
 * them; FixedUpdate clears the jump flag and records the grounded state that the land and jump
 * animation triggers compare against.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AudioSource))]

public class PlayerAnimatorController : MonoBehaviour
{
    [SerializeField] private Rigidbody m_rigidBody;
    [SerializeField] private Transform character;

    [Range(1f, 10)]
    public float maxSpeed = 4f;
    [Range(1f, 10)]
    public float acceleration = 2f;
    public float characterSpeed;


    private Animator m_animator;

    /// <summary>
    /// Set in Update and cleared in FixedUpdate, so a press stays pending until the next physics
    /// step.
    /// </summary>
    private bool m_jumpInput = false;
    [SerializeField] private float m_jumpForce = 4f;
    private float m_jumpTimeStamp = 0f;
    private float m_minJumpInterval = 0.25f;
    private bool m_isGrounded;
    private bool m_wasGrounded;

    /// <summary>
    /// Colliders that currently support the player from below; grounding is kept while any remain.
    /// </summary>
    private List<Collider> m_collisions = new List<Collider>();

    private bool m_crouchInput = false;
    private bool m_isDead = false;
    private bool m_isRunning = false;

    private float m_laneDistance = 2.5f;
    /// <summary>
    /// Lane index: 0 left, 1 centre, 2 right, m_laneDistance apart.
    /// </summary>
    private int m_currentLateralPosition = 1;

    public AudioClip jumpAudioClip;
    public AudioClip jumpAudioClip2;
    public AudioClip jumpAudioClip3;
    public AudioClip downAudioClip;
    public AudioClip sideAudioClip;
    public AudioClip deadAudioClip;
    public AudioClip soapAudioClip;
    public AudioClip levelAudioClip;
    AudioSource m_characterAudioSource;

    /// <summary>
    /// The level seen at the last soap pickup, used to choose between the level-change sound and
    /// the soap sound.
    /// </summary>
    int currentLevel = 1;
            

    void OnCollisionEnter(Collision collision)
    {
        ContactPoint[] contactPoints = collision.contacts;
        for (int i = 0; i < contactPoints.Length; i++)
        {
            // A dot product above 0.5 with up means the contact normal is within 60 degrees of
            // vertical, so the surface is underfoot rather than a wall.
            if (Vector3.Dot(contactPoints[i].normal, Vector3.up) > 0.5f)
            {
                if (!m_collisions.Contains(collision.collider))
                {
                    m_collisions.Add(collision.collider);
                }
                m_isGrounded = true;
            }
        }

        // Touching an Obstacle-tagged collider from any side ends the run.
        if (collision.collider.tag== "Obstacle")
        {
            PlaySound("Dead");
            m_isDead = true;
            PlayerManager.gameOver = true;
        }
        
    }

    void OnCollisionStay(Collision collision)
    {
        ContactPoint[] contactPoints = collision.contacts;
        bool validSurfaceNormal = false;
        for (int i = 0; i < contactPoints.Length; i++)
        {
            if (Vector3.Dot(contactPoints[i].normal, Vector3.up) > 0.5f)
            {
                validSurfaceNormal = true; break;
            }
        }

        // A collider that no longer supports the player is dropped, and grounding is lost only
        // when no supporting collider is left.
        if (validSurfaceNormal)
        {
            m_isGrounded = true;
            if (!m_collisions.Contains(collision.collider))
            {
                m_collisions.Add(collision.collider);
            }
        }
        else
        {
            if (m_collisions.Contains(collision.collider))
            {
                m_collisions.Remove(collision.collider);
            }
            if (m_collisions.Count == 0) { m_isGrounded = false; }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (m_collisions.Contains(collision.collider))
        {
            m_collisions.Remove(collision.collider);
        }
        if (m_collisions.Count == 0) { m_isGrounded = false; }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag=="Soap")
        {
            if (currentLevel!=PlayerManager.level)
            {
                PlaySound("Level");
                currentLevel = PlayerManager.level;
            }
            else
            {
                PlaySound("Soap");
            }
        }
    }

    void FixedUpdate()
    {
        m_animator.SetBool("Grounded", m_isGrounded);

        // Recording this here lets CharacterMovement detect a change in grounding since the last
        // physics step and fire Land or Jump.
        m_wasGrounded = m_isGrounded;
        m_jumpInput = false;
    }

    void Start()
    {
    }

    private void Awake()
    {
        m_animator = GetComponent<Animator>();

        if (!m_rigidBody)
        {
            m_rigidBody = gameObject.GetComponent<Rigidbody>();
        }

        m_characterAudioSource = GetComponent<AudioSource>();
    }

    void Update()
    {

        m_animator.SetFloat("Speed", characterSpeed);

        // Lane changes exist only in level 2; every other level keeps the player in the centre
        // lane. Each press or swipe moves one lane, clamped to 0 through 2.
        if (PlayerManager.level==2)
        {
            if (Input.GetKeyDown(KeyCode.A) || SwipeManager.swipeLeft)
            {
                if (!m_isDead)
                {
                    if (m_currentLateralPosition != 0)
                    {
                        m_currentLateralPosition--;
                        PlaySound("Sides");
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.D) || SwipeManager.swipeRight)
            {
                if (!m_isDead)
                {
                    if (m_currentLateralPosition != 2)
                    {
                        m_currentLateralPosition++;
                        PlaySound("Sides");
                    }
                }
            }
        }
        else
        {
            m_currentLateralPosition = 1;
        }

        if (PlayerManager.isPlaying && m_isDead==false)
        {
            m_isRunning = true;
        }

        // Level 3 floats while Space or a touch is held, level 4 jumps on each tap or Space press,
        // and other levels jump on a swipe up or a Space press.
        if (PlayerManager.level==3)
        {
            if (!m_jumpInput && (Input.GetKey(KeyCode.Space) || SwipeManager.hold))
            {
                if (!m_isDead && PlayerManager.isPlaying)
                {
                    m_jumpInput = true;
                }
            }
        }
        else if (PlayerManager.level==4)
        {
            if (!m_jumpInput && (Input.GetKeyDown(KeyCode.Space) || SwipeManager.tap))
            {
                if (!m_isDead && PlayerManager.isPlaying)
                {
                    m_jumpInput = true;
                }
            }
        }
        else
        {
            if (!m_jumpInput)
            {
                if (Input.GetKeyDown(KeyCode.Space) || SwipeManager.swipeUp)
                {
                    if (!m_isDead && PlayerManager.isPlaying)
                    {
                        m_jumpInput = true;
                    }
                }
            }
        }

       

        // A drop request stays set while airborne and clears once the player is grounded again.
        if (!m_crouchInput)
        {
            if (Input.GetKey(KeyCode.S) || SwipeManager.swipeDown)
            {
                if (!m_isDead && PlayerManager.isPlaying)
                {
                    m_crouchInput = true;
                }
            }
        }

        if (m_isGrounded)
        {
            m_crouchInput = false;
        }

        CharacterMovement();
        
        }

    private void CharacterMovement()
    {
        // Jumps need at least m_minJumpInterval, 0.25 s, since the last one; e.g. a jump at 3.0 s
        // blocks another until 3.25 s.
        bool isAllowJump = (Time.time - m_jumpTimeStamp) >= m_minJumpInterval;

        // Below level 3 a jump needs ground contact; levels 3 and 4 skip that check, so holding or
        // tapping can keep the player in the air.
        if (PlayerManager.level<3)
        {
            if (isAllowJump && m_isGrounded && m_jumpInput)
            {
                m_jumpTimeStamp = Time.time;
                m_rigidBody.AddForce(Vector3.up * m_jumpForce, ForceMode.VelocityChange);
                PlaySound("Jump");
            }

            if (!m_isGrounded && m_crouchInput)
            {
                m_rigidBody.AddForce(Vector3.down * 0.3f, ForceMode.VelocityChange);
                // Played once a drop, so the clip is not restarted every frame.
                if (m_characterAudioSource.clip != downAudioClip)
                {
                    PlaySound("Down");
                }
            }
        }
        else if (PlayerManager.level == 3)
        {
            if (isAllowJump && m_jumpInput)
            {
                m_jumpTimeStamp = Time.time;
                // Level 3 uses a weaker impulse, 2 with the default force of 4, repeated every
                // 0.25 s while held.
                m_rigidBody.AddForce(Vector3.up * (m_jumpForce-2), ForceMode.VelocityChange);
                PlaySound("Jump3");
            }
        }
        else
        {
            if (isAllowJump && m_jumpInput)
            {
                m_jumpTimeStamp = Time.time;
                m_rigidBody.AddForce(Vector3.up * m_jumpForce, ForceMode.VelocityChange);
                PlaySound("Jump2");
            }
        }

        if (!m_wasGrounded && m_isGrounded)
        {
            m_animator.SetTrigger("Land");
        }

        if (!m_isGrounded && m_wasGrounded)
        {
            m_animator.SetTrigger("Jump");
        }

        // Speed rises by acceleration per second up to maxSpeed, so with the defaults 2 and 4 full
        // speed takes about two seconds; the last step can go slightly over.
        if (!m_isDead && m_isRunning && characterSpeed < maxSpeed)
        {
            characterSpeed += acceleration * Time.deltaTime;
        }

        else if (!m_isDead && !m_isRunning && characterSpeed > 0)
        {
            characterSpeed -= 4 * Time.deltaTime;
        }

        else if (m_isDead)
        {
            characterSpeed = 0;
        }

        character.position += Vector3.forward * characterSpeed * Time.deltaTime;

        // When the character faces world forward with world up, this is its own y and z with x at
        // 0, the centre lane; a lane offset of plus or minus 2.5 is then added.
        Vector3 lateralPosition = (character.position.z * character.forward) + (character.position.y * character.up);

        if (m_currentLateralPosition == 0 && !m_isDead)
        {
            lateralPosition += Vector3.left * m_laneDistance;
        }
        else if (m_currentLateralPosition == 2 && !m_isDead)
        {
            lateralPosition += Vector3.right * m_laneDistance;
        }

        // Each frame covers a fraction 10 times deltaTime of the way to the target, about one
        // sixth of the remaining distance at 60 frames per second. A dead player has no lane
        // offset and drifts to the centre.
        character.position = Vector3.Lerp(character.position, lateralPosition, 10 * Time.deltaTime);
    }

    /// <summary>
    /// Names are compared without regard to case. The clip is assigned before the null check, so
    /// the source's clip changes even when that clip is unset, and the down-sound check in
    /// CharacterMovement reads that current clip. Unknown names do nothing.
    /// </summary>
    private void PlaySound(string type)
    {
        if (type.ToLower()== "jump")
        {
            if ((m_characterAudioSource.clip = jumpAudioClip) != null)
            {
                m_characterAudioSource.Play();
            }
        }
        else if (type.ToLower() == "down")
        {
            if ((m_characterAudioSource.clip = downAudioClip) != null)
            {
                m_characterAudioSource.Play();
            }
        }
        else if (type.ToLower() == "sides")
        {
            if ((m_characterAudioSource.clip = sideAudioClip) != null)
            {
                m_characterAudioSource.Play();
            }
        }
        else if (type.ToLower() == "dead")
        {
            if ((m_characterAudioSource.clip = deadAudioClip) != null)
            {
                m_characterAudioSource.Play();
            }
        }
        else if (type.ToLower() == "jump2")
        {
            if ((m_characterAudioSource.clip = jumpAudioClip2) != null)
            {
                m_characterAudioSource.Play();
            }
        }
        else if (type.ToLower() == "jump3")
        {
            if ((m_characterAudioSource.clip = jumpAudioClip3) != null)
            {
                m_characterAudioSource.Play();
            }
        }
        else if (type.ToLower() == "soap")
        {
            if ((m_characterAudioSource.clip = soapAudioClip) != null)
            {
                m_characterAudioSource.Play();
            }
        }
        else if (type.ToLower() == "level")
        {
            if ((m_characterAudioSource.clip = levelAudioClip) != null)
            {
                m_characterAudioSource.Play();
            }
        }
    }
}
