/*
 * Keeps the camera orbiting the character at a fixed height with a slow sway, and lets mouse drag
 * and scroll turn and zoom it only while isCustomizeStart is set. Start derives the orbit angle
 * and horizontal distance from the inspector start pose. Update then rebuilds the world position
 * and rotation from them every frame.
 */
using UnityEngine;

public class CharacterDragMover : MonoBehaviour
{
    [Header("Target")]
    public Transform character;
    public bool isCustomizeStart;
    
    [Header("Camera Orbit Settings")]
    public float rotationSpeed = 5f;
    public float scrollSpeed = 2f;
    public float minDistance = 2f;
    public float maxDistance = 10f;

    [Header("Initial Camera Settings (Set in Inspector)")]
    public Vector3 startLocalPosition = new Vector3(0f, 1f, 8.7f);
    public Vector3 startEulerAngles = new Vector3(0f, 180f, 0f);

    [Header("Camera Drift (Sway)")]
    public float swayAmount = 0.2f;
    public float swaySpeed = 0.5f;

    private float currentAngle;
    private float currentDistance;
    private Vector3 swayOffset;

    void Start()
    {
        if (!character)
        {
            Debug.LogWarning("Character reference missing!");
            return;
        }

        // Apply inspector values immediately
        transform.localPosition = startLocalPosition;
        transform.localEulerAngles = startEulerAngles;

        // Initialize dynamic orbit variables based on the starting offset
        currentDistance = new Vector3(startLocalPosition.x, 0, startLocalPosition.z).magnitude;
        currentAngle = startEulerAngles.y;
    }

    void Update()
    {
        if (!character) return;

        if (isCustomizeStart)
        {
            HandleMouseDrag();
            HandleScroll();
        }

        // Sway is computed after positioning, so each frame uses the previous frame's offset.
        HandleCameraPosition();
        HandleSway();
    }

    void HandleMouseDrag()
    {
        if (Input.GetMouseButton(0)) // Left click pressed
        {
            float mouseX = Input.GetAxis("Mouse X");
            currentAngle += mouseX * rotationSpeed;
        }
    }

    void HandleScroll()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (Mathf.Abs(scroll) > 0.01f)
        {
            // Scrolling up gives a positive value and shrinks the distance, moving the camera in;
            // the clamp keeps it between min and max.
            currentDistance -= scroll * scrollSpeed;
            currentDistance = Mathf.Clamp(currentDistance, minDistance, maxDistance);
        }
    }

    void HandleCameraPosition()
    {
        // Base rotation
        Quaternion rotation = Quaternion.Euler(startEulerAngles.x, currentAngle, 0);

        // Calculate orbit position based on target
        Vector3 direction = rotation * Vector3.back;
        Vector3 targetPosition = character.position + (direction * currentDistance);

        // Apply sway and keep the initial height offset (character Y + height offset)
        Vector3 finalPosition = targetPosition + swayOffset + new Vector3(0, startLocalPosition.y, 0);

        transform.position = finalPosition;
        transform.rotation = rotation;
    }

    void HandleSway()
    {
        // Smoothly pan the camera back and forth (drifting effect)
        float xOffset = Mathf.Sin(Time.time * swaySpeed) * swayAmount;
        float yOffset = Mathf.Cos(Time.time * swaySpeed * 0.7f) * swayAmount * 0.2f;

        swayOffset = new Vector3(xOffset, yOffset, 0);
    }
}
