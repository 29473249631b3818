/*
 * Moves the object from startPoint to endPoint over duration seconds while the root GameManager's
 * grappling hook reports grappling, and snaps it back to startPoint with the timer reset as soon
 * as grappling stops.
 */
using UnityEngine;

public class TimedMover : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public float duration = 1f;

    private float timer = 0f;
    private bool moving = false;
    private Vector3 initialPosition;
    private GameManager manager;

    void Start()
    {
        manager = transform.root.GetComponent<GameManager>();
        transform.position = startPoint.position;
    }

    void Update()
    {
        moving = manager.grapplingHook.isGrappling;
        if (moving)
        {
            timer += Time.deltaTime;
            float normalizedTime = Mathf.Clamp01(timer / duration);
            // Both points are read each frame, so moving endpoints are followed; with duration 1,
            // 0.25 s elapsed puts it a quarter of the way, and the clamp holds it at endPoint
            // afterward.
            transform.position = Vector3.Lerp(startPoint.position, endPoint.position, normalizedTime);
            return;
        }
        else
        {

            timer = 0f;
            transform.position = startPoint.position;
        }

    }

}
