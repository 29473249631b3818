/*
 * Rotates this object smoothly each frame based on the GameManager's grappling hook flags. While
 * isGrappling is set, it aims at target and points the FollowPos at roop. Otherwise it points the
 * FollowPos at defPos and, unless isGrap is set, turns toward the camera's flat heading. Nothing
 * happens while target is unassigned.
 */
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    public float rotationSpeed = 5f;
    public float resetSpeed = 5f;
    [Header("Mouse Settings")]
    public float yDonusHizi = 5f;
    public float xzDonusHizi = 1f;
    public bool look;
    public Transform cam; // Ana kamerayı (main camera) ekleyebilirsiniz
    public FollowPos rFpos;
    public Transform roop;
    public Transform defPos;
    public bool isGrap;
    public GameManager manager;

    private void Start()
    {
        // Expects a GameManager on this same GameObject; Update reads its grapplingHook every
        // frame.
        manager = gameObject.GetComponent<GameManager>();
    }

    void Update()
    {
        if (target == null) return;

        if (manager.grapplingHook.isGrappling)
        {
            rFpos.pos = roop;
            SmoothlyLookAtTarget();
        }
        else
        {
            rFpos.pos = defPos;
            if (!manager.grapplingHook.isGrap)
            {
                SmoothlyLookAtMainCamera();
            }
        }
    }

   
    void SmoothlyLookAtTarget()
    {
        Vector3 direction = target.position - transform.position;
        Vector3 upDirection = transform.up;

        Quaternion targetRotation = Quaternion.LookRotation(direction, upDirection);
        // Slerp with t = deltaTime * rotationSpeed eases toward the target. At 60 fps with speed
        // 5, each frame covers about 8% of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
    }
    void SmoothlyLookAtMainCamera()
    {
        Vector3 forward = cam.transform.forward;
        // Flattening the camera's forward gives a target with zero pitch and roll. X and Z ease
        // toward zero at xzDonusHizi (1), slower than yaw at yDonusHizi (5). LerpAngle takes the
        // shortest way around 360.
        forward.y = 0;
        forward.Normalize();

        Quaternion targetRotation = Quaternion.LookRotation(forward);
        Vector3 currentEuler = transform.rotation.eulerAngles;
        Vector3 camEuler = targetRotation.eulerAngles;

        float newY = Mathf.LerpAngle(currentEuler.y, camEuler.y, yDonusHizi * Time.deltaTime);
        float newX = Mathf.LerpAngle(currentEuler.x, camEuler.x, xzDonusHizi * Time.deltaTime);
        float newZ = Mathf.LerpAngle(currentEuler.z, camEuler.z, xzDonusHizi * Time.deltaTime);

        Vector3 newEuler = new Vector3(newX, newY, newZ);
        transform.rotation = Quaternion.Euler(newEuler);
    }
}
