using DG.Tweening;
using UnityEngine;

public class Vaulting : MonoBehaviour
{
    public LayerMask vaultLayer; // Vaulta uygun objelerin bulunduğu katmanı seçin
    public float climbHeight = 2f; // Tırmanma yüksekliği
    public float moveForwardDistance = 1f; // İleri gitme mesafesi
    public float climbTime = 0.5f; // Tırmanma süresi
    public float moveForwardTime = 0.5f; // İleri gitme süresi
    public GameManager manager;
    public Ease climbEase = Ease.InOutQuad; // Tırmanma easing türü
    public Ease moveForwardEase = Ease.InOutQuad; // İleri gitme easing türü
    public float waitBeforeClimb = 0.2f; // Tırmanma animasyonundan önce bekleme süresi

    private bool inClimb = false;
    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // This replaces any manager set in the inspector with the GameManager on this same object.
        manager = GetComponent<GameManager>();
    }
    private void OnTriggerEnter(Collider other)
    {
        // Bit n of the mask is set when layer n is allowed.
        if ((vaultLayer.value & (1 << other.gameObject.layer)) != 0)
        {
            // Only one vault runs at a time. The flag is cleared only when the climb tween
            // completes.
            if (!inClimb)
            {
                inClimb = true;

                // The 1-unit lift takes 0.2 s, and the climb starts after waitBeforeClimb. With
                // the default of 0.2 s, the lift is just ending when the climb begins.
                transform.DOMove(new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), .2f);
                Invoke("StartClimbProcess", waitBeforeClimb);

                // Karakter tutunma animasyonu başlat
                PlayHoldAnimation();
            }
        }
        // This check is separate from the vault test, so a layer-4 trigger plays the swim state
        // whether or not a vault started.
        if (other.gameObject.layer == 4)
        {
            manager.animationManager.anim.Play("swim");
        }
    }
    void StartClimbProcess()
    {
        // Karakter tırmanma animasyonu başlat
        PlayClimbAnimation();




        // Tırmanma işlemi
        Vector3 forwardDirection = transform.forward * moveForwardDistance;


        // The target uses the position at the moment the delayed call runs. Example: at (0,1,0)
        // facing +Z with climbHeight 2 and moveForwardDistance 1, the target is (0,3,1).
        Vector3 targetPosition = transform.position + Vector3.up * climbHeight + forwardDirection;

        rb.isKinematic = false;
        transform.DOMove(targetPosition, climbTime)
            .SetEase(climbEase)
            .OnComplete(() =>
            {


                // Karakter ilerleme animasyonu başlat
                PlayMoveForwardAnimation();
                // Another vault trigger can start a climb only after this point.
                inClimb = false;
            });
    }






    void PlayHoldAnimation()
    {
        // Karakterin önünü tutunma animasyonu
        manager.animationManager.anim.Play("WallClimb");
        Debug.Log("Tutunma animasyonu başlatıldı.");
    }

    void PlayClimbAnimation()
    {
        // Karakterin tırmanma animasyonu
        Debug.Log("Tırmanma animasyonu başlatıldı.");
    }

    void PlayMoveForwardAnimation()
    {
        manager.animationManager.anim.SetBool("wallClimb", false);
        // Karakterin ileri gitme animasyonu
        Debug.Log("İleri gitme animasyonu başlatıldı.");
    }
}
