/*
 * For the local player only, casts a ray from the camera each frame and shows one of two preview
 * objects at the hit point. The valid preview appears when the surface tilt is within
 * maxSurfaceAngle, and the invalid one otherwise. Both face the camera's horizontal direction with
 * a fixed 15-degree pitch. A left click over a valid surface sends the point and rotation to the
 * server, which instantiates placedPrefab and spawns it for all clients.
 */
using UnityEngine;
using Mirror;

public class ObjectPlacementSystem : NetworkBehaviour
{
    public Transform cameraTransform; // Kamera transformu
    public GameObject previewValidPrefab;
    public GameObject previewInvalidPrefab;
    public GameObject placedPrefab;
    public float maxDistance = 10f; // Ray mesafe
    public LayerMask placementMask; // Zemin ve objeler için
    public float maxSurfaceAngle = 10f; // Zemin açısı kontrolü
    
    private GameObject currentPreviewValid;
    private GameObject currentPreviewInvalid;

    void Start()
    {
        // Sadece local player preview prefab'ları spawn etsin
        if (!isLocalPlayer) return;

        // The previews are plain local instances, not network-spawned, so only this client sees
        // them.
        currentPreviewValid = Instantiate(previewValidPrefab);
        currentPreviewInvalid = Instantiate(previewInvalidPrefab);

        currentPreviewValid.SetActive(false);
        currentPreviewInvalid.SetActive(false);
    }
    
    /// <summary>
    /// Update stops while the component is disabled, so hiding both previews here keeps a stale
    /// preview from staying on screen, e.g. when another slot is selected.
    /// </summary>
    private void OnDisable()
    {
        if (currentPreviewInvalid != null) currentPreviewInvalid.SetActive(false);
        if (currentPreviewValid != null) currentPreviewValid.SetActive(false);
    }

    void Update()
    {
        if (!isLocalPlayer) return;

        Ray ray = new Ray(cameraTransform.position, cameraTransform.forward);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, maxDistance, placementMask))
        {
            // This is the angle between the hit normal and world up: 0 for a flat floor and 90 for
            // a wall. With the default of 10, a 12-degree slope counts as invalid.
            float surfaceAngle = Vector3.Angle(hit.normal, Vector3.up);
            bool validSurface = surfaceAngle <= maxSurfaceAngle;

            // Kameraya göre yatay yön
            Vector3 cameraForward = cameraTransform.forward;
            // When the camera looks almost straight up or down, the flattened vector is near zero.
            // The length check below then skips the frame and leaves the previews as they were.
            cameraForward.y = 0f;

            // Güvenli normalize
            if (cameraForward.sqrMagnitude > 0.01f)
            {
                // Y rotasyonunu kameraya göre ayarla
                Quaternion lookRot = Quaternion.LookRotation(cameraForward.normalized);
                
                // X rotasyonunu biraz aşağı ayarla
                Vector3 euler = lookRot.eulerAngles;
                // Overwriting the pitch after taking the yaw tilts the preview 15 degrees downward
                // regardless of where the camera points vertically.
                euler.x = 15f;
                Quaternion targetRot = Quaternion.Euler(euler);

                if (validSurface)
                {
                    currentPreviewValid.SetActive(true);
                    currentPreviewInvalid.SetActive(false);

                    currentPreviewValid.transform.position = hit.point;
                    currentPreviewValid.transform.rotation = targetRot;

                    if (Input.GetMouseButtonDown(0))
                    {
                        CmdPlaceObject(hit.point, targetRot);
                    }
                }
                else
                {
                    currentPreviewValid.SetActive(false);
                    currentPreviewInvalid.SetActive(true);
                    currentPreviewInvalid.transform.position = hit.point;
                    currentPreviewInvalid.transform.rotation = targetRot;
                }
            }
        }
        else
        {
            currentPreviewValid.SetActive(false);
            currentPreviewInvalid.SetActive(false);
        }
    }


    [Command]
    void CmdPlaceObject(Vector3 position, Quaternion rotation)
    {
        GameObject obj = Instantiate(placedPrefab, position, rotation);
        NetworkServer.Spawn(obj); 
    }
}
