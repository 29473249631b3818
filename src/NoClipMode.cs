/*
 * Toggles a free-flight mode with a key, making the Rigidbody kinematic and gravity-free, then
 * moves the transform directly each frame along the camera's flattened axes, with Space and Left
 * Control for up and down.
 */
using UnityEngine;

public class NoClipMode : MonoBehaviour
{
    public KeyCode toggleKey = KeyCode.N;
    public float speed = 10f;
    public Transform cameraTransform;

    private Rigidbody rb;
    private bool isNoClip = false;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        if (cameraTransform == null)
        {
            cameraTransform = Camera.main.transform;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(toggleKey))
        {
            ToggleNoClip();
        }

        if (isNoClip)
        {
            NoClipMovement();
        }
    }

    void ToggleNoClip()
    {
        isNoClip = !isNoClip;
        rb.isKinematic = isNoClip;
        rb.useGravity = !isNoClip;
    }

    void NoClipMovement() 
    {
        Vector3 forward = cameraTransform.forward;
        Vector3 right = cameraTransform.right;

        // Zeroing y and renormalizing keeps forward and right horizontal, so looking up or down
        // does not change ground speed; vertical motion comes only from the keys.
        forward.y = 0f;
        right.y = 0f;

        forward.Normalize();
        right.Normalize();

        float horizontalInput = Input.GetAxis("Horizontal");
        float forwardInput = Input.GetAxis("Vertical");

        float verticalInput = 0f;
        if (Input.GetKey(KeyCode.Space)) verticalInput = 1f;
        // Holding both keys gives -1 because this check runs last.
        if (Input.GetKey(KeyCode.LeftControl)) verticalInput = -1f;

        // Normalizing keeps diagonal speed equal to speed and also raises partial axis values to
        // full speed; no input stays a zero vector.
        Vector3 moveDirection = (forward * forwardInput + right * horizontalInput + Vector3.up * verticalInput).normalized;

        transform.position += moveDirection * speed * Time.deltaTime;
    }
}
