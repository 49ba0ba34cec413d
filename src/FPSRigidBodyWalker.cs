using UnityEngine;

/// <summary>
/// Moves the player's rigidbody from inputX (strafe) and inputY (forward) at walkSpeed, and jumps
/// at jumpSpeed when jumpBtn is set on the ground. Landing on anything grounds the player.
/// Each step the input is read from the "Horizontal" and "Vertical" axes, except while climbing
/// (the climb holds it), and crouched follows the InputControl's crouch. Registered with Locator.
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
    private InputControl inputControl;

    private void Awake()
    {
        Locator.Add(this, true);
        body = GetComponent<Rigidbody>();
        inputControl = GetComponent<InputControl>();
    }

    private void FixedUpdate()
    {
        if (!climbing)
        {
            inputX = Input.GetAxisRaw("Horizontal");
            inputY = Input.GetAxisRaw("Vertical");
        }
        crouched = inputControl.crouchHold;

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
