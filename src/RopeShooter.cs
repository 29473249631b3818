/*
 * Draws a straight rope from the player to a surface by pressing E. A camera raycast picks the
 * anchor point, a prefab is stretched between the player and that point, and each frame it is
 * refitted as the player moves. Only one rope exists at a time: a new hit replaces it, and a miss
 * keeps the old one.
 */
using UnityEngine;

public class RopeShooter : MonoBehaviour
{
    public Camera playerCamera;
    public Transform player;
    public float maxDistance = 30f;
    private GameObject currentRope;
    private Vector3 ropePoint;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            ShootRope();
        }
        if (currentRope != null)
        {
            UpdateRope();
        }
    }
    void ShootRope()
    {
        RaycastHit hit;
        if (Physics.Raycast(new Ray(playerCamera.transform.position, playerCamera.transform.forward), out hit, maxDistance))
        {
            if (currentRope != null)
            {
                Destroy(currentRope);
            }
            currentRope = Instantiate(ropePrefab);
            ropePoint = hit.point;
            // The rope sits at the midpoint with its up axis along the span. Its y scale is half
            // the distance, so an anchor 10 units away gives a scale of 5.
            currentRope.transform.position = (player.position + hit.point) / 2;
            Vector3 dir = hit.point - player.position;
            currentRope.transform.up = dir.normalized;
            currentRope.transform.localScale = new Vector3(0.05f, dir.magnitude / 2, 0.05f);
        }
    }
    void UpdateRope()
    {
        Vector3 dir = ropePoint - player.position;
        currentRope.transform.position = (player.position + ropePoint) / 2;
        currentRope.transform.up = dir.normalized;
        currentRope.transform.localScale = new Vector3(0.05f, dir.magnitude / 2, 0.05f);
    }
    public GameObject ropePrefab;
}
