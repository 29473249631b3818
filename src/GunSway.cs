using UnityEngine;
public class GunSway : MonoBehaviour
{
    // Sway Settings
    public float swayAmount = 0.02f;        // Silah ne kadar sallansın
    public float maxSwayAmount = 0.06f;     // Maksimum sallanma miktarı
    public float swaySmoothness = 4f;       // Yumuşatma hızı

    // Walk Bobbing
    public float bobSpeed = 4f;             // Yürüyüş çalkalama hızı
    public float bobAmount = 0.02f;         // Yürüyüş çalkalama miktarı

    // Silah objesi
    public Transform weaponTransform;

    private Vector3 initialPosition;
    private Vector3 swayVelocity = Vector3.zero;
    private float timeCounter = 0f;

    void Start()
    {
        // Eğer weaponTransform atanmamışsa, default olarak kendi transform'unu kullan.
        if (weaponTransform == null)
            weaponTransform = transform;

        initialPosition = weaponTransform.localPosition;
    }

    void Update()
    {
        // Fare tepki inputları
        float mouseX = Input.GetAxis("Mouse X") * swayAmount;
        float mouseY = Input.GetAxis("Mouse Y") * swayAmount;
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");

        Vector3 swayTargetPos = new Vector3(-mouseX, -mouseY, 0);
        swayTargetPos = Vector3.ClampMagnitude(swayTargetPos, maxSwayAmount);

        // Yürüyüş durumunda ufak bir bob ofseti ekleniyor.
        if (horizontalInput != 0 || verticalInput != 0)
        {
            timeCounter += Time.deltaTime * bobSpeed;
            swayTargetPos.y += Mathf.Sin(timeCounter) * bobAmount;
        }

        weaponTransform.localPosition = Vector3.SmoothDamp(weaponTransform.localPosition, initialPosition + swayTargetPos, ref swayVelocity, swaySmoothness * Time.deltaTime);
    }
}
