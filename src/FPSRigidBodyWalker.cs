using UnityEngine;

/// <summary>
/// Moves the player's rigidbody from inputX (strafe) and inputY (forward) at walkSpeed, and jumps
/// at jumpSpeed when jumpBtn is set on the ground. Landing on anything grounds the player.
/// Registered with Locator.
/// </summary>
public class FPSRigidBodyWalker : MonoBehaviour
{
    public float walkSpeed = 4f;
    public float sprintSpeed = 8f;
    public float jumpSpeed = 3f;

    [HideInInspector]
    public float inputX;
    [HideInInspector]
    public float inputY;
    [HideInInspector]
    public bool jumpBtn;
    [HideInInspector]
    public bool grounded;
    [HideInInspector]
    public bool crouched;
    [HideInInspector]
    public bool climbing;
    [HideInInspector]
    public bool noClimbingSfx;

    private Rigidbody body;

    private void Awake()
    {
        Locator.Add(this, true);
        body = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        Vector3 velocity = (transform.right * inputX + transform.forward * inputY) * walkSpeed;
        velocity.y = body.velocity.y;

        if (jumpBtn && grounded)
        {
            velocity.y = jumpSpeed;
            grounded = false;
        }
        jumpBtn = false;

        body.velocity = velocity;
    }

    private void OnCollisionEnter(Collision collision)
    {
        grounded = true;
    }
}
