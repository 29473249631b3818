using UnityEngine;

public class UIFollow3DObject : MonoBehaviour
{
    public Transform targetObject; // Takip edilecek 3D obje
    public Vector3 offset = Vector3.up; // UI'nın hedef objeye göre konumu
    public Camera mainCamera; // Ana kamera
    public float scaleMultiplier = 1f; // Ölçekleme hassasiyeti
    public float minScale = 0.5f; // Minimum ölçek
    public float maxScale = 2f; // Maksimum ölçek
    private RectTransform rectTransform;

    void Start()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (targetObject == null || mainCamera == null)
            return;

        // 3D objenin ekran üzerindeki pozisyonunu hesapla
        Vector3 screenPosition = mainCamera.WorldToScreenPoint(targetObject.position + offset);
        // Screen pixels are used directly as the position, which matches a screen-space overlay
        // canvas.
        rectTransform.position = screenPosition;

        // UI öğesini objeye yakın olduğunda büyütmek için ölçekleme
        float distance = Vector3.Distance(mainCamera.transform.position, targetObject.position);
        distance = Mathf.Max(distance, 0.1f); // Sıfıra bölmeyi engellemek için minimum değer koy
        // Distance is measured to the target itself, without the offset. With scaleMultiplier 1, a
        // distance of 4 gives 0.25, clamped up to 0.5. A distance of 0.8 gives 1.25.
        float scaleFactor = Mathf.Clamp(scaleMultiplier / distance, minScale, maxScale);
        rectTransform.localScale = Vector3.one * scaleFactor;

        // Obje kameranın görüş alanı dışına çıkarsa UI'yi gizle
        // (scaled to nothing, not deactivated, so that Update still runs and shows it again)
        if (screenPosition.z <= 0) rectTransform.localScale = Vector3.zero;
    }
}
