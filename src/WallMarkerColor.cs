/*
 * Places a UI marker on what the camera is aimed at, checked each frame in order of priority. A
 * wide box cast against wallLayer comes first and shows a green marker that grows with distance.
 * If that misses, a narrow cast against customWallLayer shows a red marker of fixed size. If
 * neither hits, the marker goes back to its anchor, is enlarged to 400 and faded.
 */
using UnityEngine;
using UnityEngine.UI;

public class WallMarkerColor : MonoBehaviour
{
    public Camera playerCamera; 
    public float maxDistance = 20f; 
    public LayerMask wallLayer; 
    public Image markerImage;
    public float baseSize = 50f; 
    public float sizeMultiplier = 1f; 
    public float fadeAlpha = 0.2f;

    public LayerMask customWallLayer; 
    public float customMaxDistance = 30f; 
    public float customMarkerSize = 50f; 

    void Update()
    {
        RaycastHit hit;
        bool wallDetected = false; 
        Vector3 origin = playerCamera.transform.position; 
        Vector3 direction = playerCamera.transform.forward;
        float halfWidth = 1.0f;
        float halfHeight = 1f; 
        // The box has half-extents 1×1×0.1 and is aligned to world axes (identity), not to the
        // camera.
        if (Physics.BoxCast(origin, new Vector3(halfWidth, halfHeight, 0.1f), direction, out hit, Quaternion.identity, maxDistance, wallLayer))
        {
            Vector3 screenPos = playerCamera.WorldToScreenPoint(hit.point); 
            markerImage.transform.position = screenPos; 
            float distance = Vector3.Distance(playerCamera.transform.position, hit.point); 
            // Size grows linearly with distance. With baseSize 50 and multiplier 1, a hit 10 of 20
            // units away gives 50 * 1.5 = 75, and a hit at the full range gives 100.
            float currentSize = baseSize * (1 + (distance / maxDistance) * sizeMultiplier);
            markerImage.rectTransform.sizeDelta = new Vector2(currentSize, currentSize);

            markerImage.color = Color.green;
            wallDetected = true; 
        }

        // Runs only when the first cast missed, so wallLayer hits always take priority.
        if (!wallDetected && Physics.BoxCast(origin, new Vector3(0.2f, 0.2f, 0.1f), direction, out hit, Quaternion.identity, customMaxDistance, customWallLayer))
        {
            Vector3 screenPos = playerCamera.WorldToScreenPoint(hit.point); 
            markerImage.transform.position = screenPos; 
            markerImage.rectTransform.sizeDelta = new Vector2(customMarkerSize, customMarkerSize);

            markerImage.color = Color.red;
            wallDetected = true;
        }

        if (!wallDetected) 
        {
            // Both hit branches set the marker's screen position, but this branch resets
            // anchoredPosition, returning the marker to its anchor point.
            markerImage.rectTransform.anchoredPosition = Vector2.zero; 
            markerImage.rectTransform.sizeDelta = new Vector2(400, 400);

            markerImage.color = new Color(1, 1, 1, fadeAlpha); 
        }
    }
}
