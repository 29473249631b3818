/*
 * Pushes a Rigidbody with WASD and left-stick input, relative to the camera's flat facing. Update
 * builds a normalized input direction and sets a grounded flag from the GameManager's controller
 * and grappling hook. It then eases speed and the force multiplier toward the grounded or airborne
 * targets. FixedUpdate applies force from the stored direction, so input is read once per frame
 * but force is applied once per physics step.
 */
using UnityEngine;

public class TransformWASD : MonoBehaviour
{
    [Header("Settings")]
    public float speed = 10f;
    public float forceMultiplier = 50f;
    [Header("Airborne Settings")]
    public float airborneSpeed = 25f;
    public float airborneForceMultiplier = 20f;
    public float groundedSpeed = 5f;
    public float groundedForceMultiplier = 5f;
    public float transitionTime = 2f;
    public float transitionSpeedIncrease = 0.5f;
    public float transitionSpeedDecrease = 1f;
    private Rigidbody rb;
    public Transform cameraTransform;
    private GameManager manager;

    private float transitionProgress;
    private bool wasGrounded;
    public bool isGrounded;
    private Vector3 moveDirection = Vector3.zero;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        manager = GetComponent<GameManager>();
        wasGrounded = manager.fpc.isGrounded;
    }

    void Update()
    {
        moveDirection = Vector3.zero;
        if (Input.GetKey(KeyCode.W)) moveDirection += Vector3.forward;
        if (Input.GetKey(KeyCode.S)) moveDirection += Vector3.back;
        if (Input.GetKey(KeyCode.A)) moveDirection += Vector3.left;
        if (Input.GetKey(KeyCode.D)) moveDirection += Vector3.right;
        float xAxis = Input.GetAxis("LeftStickX");
        float yAxis = Input.GetAxis("LeftStickY");
        moveDirection += new Vector3(xAxis, 0, yAxis);
        // Keys and stick are added, then normalized. W+D gives (0.707, 0, 0.707), and a partial
        // stick push becomes full strength.
        moveDirection = moveDirection.normalized;

        bool isGrap = manager.grapplingHook.isGrap;
        bool isGrappling = manager.grapplingHook.isGrappling;
        bool isFpcGrounded = manager.fpc.isGrounded;

        // The only not-grounded case is when neither grapple flag is set and the controller is
        // airborne; either grapple flag counts as grounded.
        if (!isGrap && !isGrappling && !isFpcGrounded)
        {
            isGrounded = false;
        }
        else if (!isGrap && !isGrappling && isFpcGrounded)
        {
            isGrounded = true;
        }
        else if (!isGrap && isGrappling)
        {
            isGrounded = true;
        }
        else if (isGrap && !isGrappling)
        {
            isGrounded = true;
        }
        else if (isGrap && isGrappling)
        {
            isGrounded = true;
        }

        if (isGrounded != wasGrounded)
        {
            wasGrounded = isGrounded;
            // A change of state restarts the ramp from zero toward the new targets.
            transitionProgress = 0f;
        }

        float targetSpeed = wasGrounded ? groundedSpeed : airborneSpeed;
        float targetForceMultiplier = wasGrounded ? groundedForceMultiplier : airborneForceMultiplier;

        // The ramp lasts transitionTime times a multiplier. With defaults, the change to grounded
        // takes 2 * 1 = 2 s and the change to airborne takes 2 * 0.5 = 1 s.
        float transitionDirectionMultiplier = isGrounded ? transitionSpeedDecrease : transitionSpeedIncrease;
        transitionProgress += Time.deltaTime / (transitionTime * transitionDirectionMultiplier);
        transitionProgress = Mathf.Clamp01(transitionProgress);

        // Lerp starts from the current value with a growing t, so it closes in faster than a
        // straight line and lands exactly on the target when progress reaches 1.
        speed = Mathf.Lerp(speed, targetSpeed, transitionProgress);
        forceMultiplier = Mathf.Lerp(forceMultiplier, targetForceMultiplier, transitionProgress);
    }

    void FixedUpdate()
    {
        if (moveDirection != Vector3.zero)
        {
            ApplyForce(moveDirection);
        }
    }

    void ApplyForce(Vector3 direction)
    {
        Vector3 cameraForward = cameraTransform.forward;
        cameraForward.y = 0;
        cameraForward.Normalize();

        Vector3 cameraRight = cameraTransform.right;
        cameraRight.y = 0;
        cameraRight.Normalize();

        // Input z maps to the camera's flat forward and x to its flat right, then the result is
        // normalized again.
        Vector3 adjustedDirection = (cameraForward * direction.z + cameraRight * direction.x).normalized;
        // Force is speed * forceMultiplier * fixedDeltaTime. With grounded defaults and a 0.02 s
        // step, that is 5 * 5 * 0.02 = 0.5.
        Vector3 forceToApply = adjustedDirection * speed * forceMultiplier * Time.fixedDeltaTime;

        rb.AddForce(forceToApply, ForceMode.Force);
    }
}
