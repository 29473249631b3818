using Mirror;
using UnityEngine;

/// <summary>
/// Checks the ground each physics step and, while grounded, walks the body at walkSpeed from
/// W/A/S/D (or the Horizontal/Vertical axes) relative to the player's facing. Jumping, air control
/// and grappling are handled by other scripts.
/// </summary>
public class FirstPersonController : NetworkBehaviour
{
    public float walkSpeed = 3f;
    public float groundCheckDistance = 1.1f;
    public bool isGrounded;
    public bool isGrapling;

    [SyncVar]
    public bool isSlide;

    private Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void SetIsSlideTrue()
    {
        isSlide = true;
    }

    public void SetIsSlideFalse()
    {
        isSlide = false;
    }

    void FixedUpdate()
    {
        // The ray starts inside the player's own collider, which a cast does not hit.
        isGrounded = Physics.Raycast(transform.position, Vector3.down, groundCheckDistance);

        if (!isGrounded || isSlide || isGrapling || rb.isKinematic) return;

        Vector3 input = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        Vector3 forward = transform.forward;
        Vector3 right = transform.right;
        forward.y = 0f;
        right.y = 0f;

        Vector3 move = Vector3.ClampMagnitude(forward.normalized * input.z + right.normalized * input.x, 1f) * walkSpeed;
        rb.linearVelocity = new Vector3(move.x, rb.linearVelocity.y, move.z);
    }
}
