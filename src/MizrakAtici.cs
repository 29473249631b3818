using Mirror;
using UnityEngine;
using DG.Tweening;

public class MizrakAtici : NetworkBehaviour
{
    public Transform cameraTransform;      // FPS kamerasının transformu
    public Transform spawnPoint;           // Mızrak fırlatma noktası
    public GameObject mizrakPrefab;
    public GameObject previewValidPrefab;   // Geçerli hedefte görünecek önizleme
    public GameObject previewInvalidPrefab; // Geçersiz hedefte görünecek önizleme
    public LayerMask duvarLayer;    // Mızrak hedefi yalnızca duvarlar/platformlar olacak

    public float maxDistance = 15f;        // Atılacak mesafe
    public float firlatmaSuresi = 0.3f;    // Animasyon süresi

    private GameObject currentValid;
    private GameObject currentInvalid;
    private bool hedefGecerli = false;
    private Vector3 hedefNokta;
    private Vector3 hedefNormal;

    void Start()
    {
        if (!isLocalPlayer) return;

        // Preview objelerini baştan spawn'laa ama deaktif tut
        currentValid = Instantiate(previewValidPrefab);
        currentInvalid = Instantiate(previewInvalidPrefab);
        currentValid.SetActive(false);
        currentInvalid.SetActive(false);
    }

    void OnDisable()
    {
        if (currentValid != null) currentValid.SetActive(false);
        if (currentInvalid != null) currentInvalid.SetActive(false);
    }


    void OnEnable()
    {
        
    }


    void Update()
    {
        if (!isLocalPlayer) return;

        // Kamera merkezinden doğrultu hesapla
        Ray ray = new Ray(cameraTransform.position, cameraTransform.forward);
        hedefGecerli = false;

        if (Physics.Raycast(ray, out RaycastHit hit, maxDistance, duvarLayer))
        {
            // Hedef bulundu
            hedefGecerli = true;
            hedefNokta = hit.point;
            hedefNormal = hit.normal;

            // Preview objelerini aktif et
            currentValid.SetActive(true);
            currentInvalid.SetActive(false);

            // Hedefe konumlandır
            currentValid.transform.position = hedefNokta;

            // Normale göre yönlendir
            currentValid.transform.rotation = Quaternion.LookRotation(-hedefNormal);
        }
        else
        {
            currentValid.SetActive(false);
            currentInvalid.SetActive(false);
        }

        // Fırlatma isteği
        if (hedefGecerli && Input.GetMouseButtonDown(0)) // Sol tık
        {
            CmdMizrakFirlattir(spawnPoint.position, hedefNokta, hedefNormal);
        }
    }

    [Command]
    void CmdMizrakFirlattir(Vector3 baslangic, Vector3 hedef, Vector3 normal)
    {
        GameObject mizrak = Instantiate(mizrakPrefab, baslangic, Quaternion.identity);
        NetworkServer.Spawn(mizrak);

        // Tüm clientlara animasyonu gönder
        RpcMizrakAnimasyon(mizrak, hedef, normal);
    }

    [ClientRpc]
    void RpcMizrakAnimasyon(GameObject mizrak, Vector3 hedef, Vector3 normal)
    {
        if (mizrak == null) return;

        // Rotasyonu başlangıçta ayarla
        mizrak.transform.rotation = Quaternion.LookRotation(hedef - mizrak.transform.position);

        mizrak.transform.DOMove(hedef, firlatmaSuresi)
            .SetEase(Ease.OutCubic)
            .OnComplete(() =>
            {
                mizrak.transform.position = hedef;

                // Animasyondan sonra rotasyon düzeltmesi
                mizrak.transform.rotation = Quaternion.LookRotation(-normal);

                // Parent kaldırma (isteğe bağlı)
                mizrak.transform.SetParent(null);
            });
    }
}
