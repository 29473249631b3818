/*
 * When the player touches a boxLayer object through a side-facing contact, gravity and velocity
 * are turned off. After climbDelay, a coroutine moves the transform to a point jumpHeight above
 * the box's collider top and forwardPush ahead of the player. isClimbing blocks new climbs in the
 * meantime, and lastBox blocks a repeat on the same box until the climb ends.
 */
using System.Collections;
using UnityEngine;

public class PlayerJumpAssist : MonoBehaviour
{
    public float jumpHeight = 2f;
    public float forwardPush = 1f;
    public float climbSpeed = 5f;
    public float climbDelay = 0.1f; // Çıkmadan önce fizik sistemine adaptasyon için
    public LayerMask boxLayer;
    
    private Rigidbody rb;
    private bool isClimbing = false;
    private Vector3 climbTarget;
    private GameObject lastBox;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision collision)
    {
        // Shifting 1 by the layer number builds the bit that is tested against the mask, e.g.
        // layer 8 gives 256.
        if (((1 << collision.gameObject.layer) & boxLayer) != 0)
        {
            if (isClimbing || collision.gameObject == lastBox) return;

            foreach (ContactPoint contact in collision.contacts)
            {
                float angle = Vector3.Angle(contact.normal, Vector3.up);
                // Only contacts whose normals are between 50 and 110 degrees from up start a
                // climb; a contact whose normal points near straight up, as when landing on top,
                // does not.
                if (angle > 50f && angle < 110f)
                {
                    lastBox = collision.gameObject;
                    StartClimb(contact.point, collision.gameObject);
                    break;
                }
            }
        }
    }

    void StartClimb(Vector3 contactPoint, GameObject box)
    {
        isClimbing = true;
        rb.useGravity = false;
        rb.linearVelocity = Vector3.zero; // Ani hareket olmasın

        float boxColliderTopY = box.GetComponent<Collider>().bounds.max.y;
        // The target keeps only the horizontal part of the player's facing, so a tilted transform
        // does not change the rise.
        climbTarget = new Vector3(transform.position.x + transform.forward.x * forwardPush, boxColliderTopY + jumpHeight, transform.position.z + transform.forward.z * forwardPush);

        Invoke("PerformClimb", climbDelay);
    }

    void PerformClimb()
    {
        StartCoroutine(ClimbSmoothly());
    }

    IEnumerator ClimbSmoothly()
    {
        while (Vector3.Distance(transform.position, climbTarget) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, climbTarget, climbSpeed * Time.deltaTime);
            yield return null;
        }

        // Son işlemler
        isClimbing = false;
        rb.useGravity = true;   // Fizik aktif
        lastBox = null;
    }
}
