using UnityEngine;

public class CharmSwinger : MonoBehaviour
{
    [SerializeField] private float minAngle = -95f;
    [SerializeField] private float maxAngle = -75f;
    [SerializeField] private float swingSpeed = 0.5f;
    [SerializeField] private float changeInterval = 2f;

    [SerializeField] private Transform swingingChild; 
    
    private float targetAngle;
    private float currentAngle;
    private float timer;
    private Vector3 startAngles;

    void Start()
    {
        // Sallanan obje bu objenin kendisidir
        swingingChild = transform;
        startAngles = swingingChild.localEulerAngles;

        // Başlangıç açısını localEulerAngles.x'ten direkt alsın (-95 ile -75 aralığı varsayımıyla)
        currentAngle = swingingChild.localEulerAngles.x;
        
        // Unity açıları 0-360 arası tutar, eğer 285 gibi geliyorsa -95 yapalım
        if (currentAngle > 180f)
            currentAngle -= 360f;

        SetNewTargetAngle();
    }

    void Update()
    {
        // At the default speed of 0.5, the lerp closes about 63% (1 - e^-1) of the gap before the
        // next target 2 s later.
        timer += Time.deltaTime;
        if (timer >= changeInterval)
        {
            timer = 0f;
            SetNewTargetAngle();
        }

        // Yumuşak geçiş için lerp kullanıyoruz
        currentAngle = Mathf.Lerp(currentAngle, targetAngle, Time.deltaTime * swingSpeed);

        // Only x is replaced. y and z keep their values from the start: read back each frame, a
        // pitch past -90 would return them turned by 180.
        Vector3 newRotation = startAngles;
        newRotation.x = currentAngle;
        swingingChild.localEulerAngles = newRotation;
    }

    void SetNewTargetAngle()
    {
        // The float Random.Range includes both ends, so targets lie in [-95, -75] by default.
        targetAngle = Random.Range(minAngle, maxAngle);
    }
}
