/*
 * Lets a networked player either hang onto a nearby surface or pull toward a distant one (or pull
 * a hit object toward the player), with the rope, hand IK and animations kept in step. Update
 * reads input, runs the grab path directly, and latches pull requests into flags. FixedUpdate
 * consumes those flags in the order start, pull, stop, so the physics work runs on the physics
 * step. The grab state is stored as playerRb.isKinematic, which other branches test to know
 * whether the player is holding on. grapplePoint, hookedObject and currentPullSpeed are shared
 * between StartGrapple, Pull, StopGrapple and the rope update.
 */
using UnityEngine.Animations.Rigging;
using Mirror;
using UnityEngine;

/// <summary>
/// Start takes the Rigidbody and GameManager from this same GameObject, so both must be on it
/// before Update runs.
/// </summary>
public class GrapplingHook : NetworkBehaviour
{
    [Header("Grappling Settings")]
    [Tooltip("Oyuncunun nişan alacağı kamera.")]
    public Camera playerCamera;
    [Tooltip("Grapple yapılabilecek yüzeyleri belirten Layer.")]
    public LayerMask grappleLayer;
    [Tooltip("Maksimum grappling mesafesi.")]
    public float maxDistance = 25f;

    [Header("Hook & Rope Settings")]
    [Tooltip("Grapple ipi (örneğin bir Cube kullanıyorsan).")]
    public Transform rope;
    [Tooltip("Grappling Hook çıkış noktası.")]
    public Transform hookPoint;
    [Tooltip("İstemciler için ip referansı.")]
    public Transform clientPoint;

    [Header("Pull Settings")]
    [Tooltip("Oyuncunun başlangıç çekme hızı.")]
    public float basePullSpeed = 10f;
    [Tooltip("Oyuncunun ulaşabileceği maksimum çekme hızı.")]
    public float maxPullSpeed = 30f;
    [Tooltip("Çekme hızının ne kadar hızlı artacağı.")]
    public float pullIncreaseRate = 5f;
    [Tooltip("Grapple edilen nesnenin çekilme hızı.")]
    public float objectPullSpeed = 5f;

    [Header("Internal Variables")]
    private Vector3 grapplePoint;
    /// <summary>
    /// True from a successful StartGrapple until StopGrapple; Pull returns at once while it is
    /// false.
    /// </summary>
    public bool isGrappling = false;
    private Rigidbody playerRb;
    /// <summary>
    /// Rigidbody of the collider that was hit, or null for surfaces without one; null means the
    /// player is pulled instead of the object.
    /// </summary>
    private Rigidbody hookedObject;
    /// <summary>
    /// Read once at grapple start to choose between moving the object directly and pushing it with
    /// forces.
    /// </summary>
    private bool isHookedObjectKinematic = false;

    [Header("Sensitivity & Controls")]
    [Tooltip("Fare hassasiyeti.")]
    public float mouseSensitivity = 2f;
    private float rotationX = 0f;

    [Header("Physics & Movement")]
    [Tooltip("Çekme sırasında yukarı doğru ek kuvvet.")]
    public float upSpeed = 0.009f;
    [Tooltip("Oyuncunun tutunma için gerekli minimum mesafesi.")]
    public float grappleReadyDistance = 2f;
    [Tooltip("Grapple sonrası oyuncunun zıplama kuvveti.")]
    public float jumpForce = 10f;

    // Grapple tetiklenmesini Update() içinde tespit ederek buradaki bool'lar ile FixedUpdate'de işleyeceğiz.
    private bool shouldStartGrapple = false;
    /// <summary>
    /// Reassigned on every Update, so it stays true exactly as long as the button is held.
    /// </summary>
    private bool shouldPull = false;
    /// <summary>
    /// Consumed in FixedUpdate. It is also raised on every frame while isActive is false.
    /// </summary>
    private bool shouldStopGrapple = false;
    /// <summary>
    /// Ramps from basePullSpeed by pullIncreaseRate per second, capped at maxPullSpeed. With the
    /// defaults it goes from 10 to 30 after 4 s of holding.
    /// </summary>
    private float currentPullSpeed;

    [Header("Pull Damping")]
    [Tooltip("Çekme gücünün azalmaya başlayacağı mesafe.")]
    public float pullStartDistance = 1f;
    [Tooltip("Minimum çekme gücü (tamamen sıfır olmasın).")]
    public float minPullFactor = 0.1f;

    [Tooltip("Normal ip ölçeği (Başlangıç değeri için).")]
    public Vector3 normalRopeScale;
    [Tooltip("İstemci için ip referansı.")]
    public Transform clientRope;

    [Header("UI & Feedback")]
    [Tooltip("Grapple bilgisini gösteren UI objesi.")]
    public GameObject grapInfo;
    [Tooltip("Bırakma bilgisini gösteren UI objesi.")]
    public GameObject releaseInfo;

    [Header("Grapple Surface Settings")]
    [Tooltip("Sadece belirli yüzeylere grapple yapmayı sağlar.")]
    public LayerMask grappleSurfaceLayer;
    [Tooltip("Oyuncu grappling için uygun mesafede mi?")]
    private bool canGrapple = false;

    [Header("Effects & Visuals")]
    [Tooltip("Grappling Hook efektleri (VFX).")]
    public GameObject gunVfx;
    [Tooltip("Spawn edilecek hook prefabı.")]
    public GameObject spawnPrefab;

    [Header("Animation & Rigging")]
    [Tooltip("Sol elin hedef konumuna ulaşmasını sağlayan Rig Constraint.")]
    public TwoBoneIKConstraint leftHandRig;
    [Tooltip("Sol elin pozisyonunu takip eden script.")]
    public FollowPos leftHandFPos;

    [Header("Grapple Logic")]
    [Tooltip("Grapple aktif mi?")]
    public bool isGrap;

    [Header("managers")]
    [Tooltip("oyuncunun manager objesi")]
    public GameManager manager;

    /// <summary>
    /// Gates Pull and the rope drawing. While it is false, Update requests a stop on every frame.
    /// </summary>
    public bool isActive;

    void Start()
    {
        // Later code reaches animationManager, smoothLook and fpc through this reference.
        manager = GetComponent<GameManager>();
        // İmleci kilitle ve gizle.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // Oyuncu Rigidbody bileşeni.
        playerRb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        // Grapple noktasına uzaklığı hesapla
        float distanceToGrapplePoint = Vector3.Distance(hookPoint.position, grapplePoint);

        // Yüzeye nişan alındığında grappling hazır ya da değil
        if (!IsLookingAtGrappleSurface() && canGrapple == false)
        {
            canGrapple = false;
        }

        // F tuşuna basılınca grapple yap (veya joystick GrappleButton)
        if (Input.GetKeyDown(KeyCode.F) || Input.GetButtonDown("GrappleButton"))
            {
                // The cast in the check above has just refreshed canGrapple, so both tests use
                // this frame's view. A grab is only allowed when the player is not already holding
                // on.
                if (playerRb.isKinematic == false && canGrapple && IsLookingAtGrappleSurface())
                {
                    manager.animationManager.anim.SetBool("isGrab", true);
                    manager.animationManager.anim.Play("isGrab");
                    manager.smoothLook.isGrap = true;
                    isGrap = true;
                    // Making the body kinematic freezes its physics; this flag is the hold state
                    // for every later branch.
                    playerRb.isKinematic = true;
                    grapInfo.SetActive(false);

                    // Yatay rotasyonu güncelle + dikey açıyı sıfırla
                    Vector3 rot = transform.rotation.eulerAngles;
                    // Keeps only the yaw, so the camera pitch does not tilt the body while
                    // hanging. This is skipped during an active pull.
                    if (!isGrappling && isActive)
                        transform.rotation = Quaternion.Euler(0, rot.y, 0);

                    // --- BoxCast for grapple validity ---
                    Vector3 boxCenter = playerCamera.transform.position;
                    RaycastHit boxHit;
                    Vector3 direction = playerCamera.transform.forward;
                    float boxWidth = 0.2f, boxHeight = 0.2f, boxDepth = 0.1f;
                    float boxCastDistance = grappleReadyDistance;
                    canGrapple = false;
                    // The second argument is a half-extent, so the cast sweeps a 0.4 x 0.4 x 0.2
                    // box up to grappleReadyDistance (2 by default). canGrapple is cleared just
                    // before, so the prompt stays off until the next check.
                    if (Physics.BoxCast(boxCenter, new Vector3(boxWidth, boxHeight, boxDepth), direction, out boxHit, Quaternion.identity, boxCastDistance, grappleSurfaceLayer))
                    {
                        // Spawn hook at the hit point
                        CmdSpawnObject(boxHit.point, boxHit.normal);
                    }
                }
                else if (playerRb.isKinematic == true)
                {
                    isGrap = false;
                    playerRb.isKinematic = false;
                    manager.animationManager.anim.SetBool("isGrab", false);
                    CmdSetLeftHandRigWeight(0);
                }
                
            }


            // Space tuşu: tutunmayı bırak; oyuncu havadaysa yukarı zıplat.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Jump"))
            {
                // Gravity and the jump only work once isKinematic is false, so the flag is cleared
                // before the impulse. The impulse is only added when the player is not grounded.
                if (playerRb.isKinematic)
                {
                    manager.animationManager.anim.SetBool("isGrab", false);
                    CmdSetLeftHandRigWeight(0);

                    manager.smoothLook.isGrap = false;
                    playerRb.isKinematic = false;
                    if (!manager.fpc.isGrounded)
                    {
                        playerRb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
                    }
                    // Also ends any pull in progress and hides the rope.
                    StopGrapple();

                    isGrap = false;
                }
                else
                {
                    // Even when not holding, the grab animation and hand IK are reset so Space
                    // always leaves the hand free.
                    manager.animationManager.anim.SetBool("isGrab", false);
                    playerRb.isKinematic = false;
                    CmdSetLeftHandRigWeight(0);
                }
                
            }

            // UI bilgilerini güncelle
            if (canGrapple && playerRb.isKinematic == false && IsLookingAtGrappleSurface())
            {
                grapInfo.SetActive(true);
            }
            else
            {
                grapInfo.SetActive(false);
            }

            // The release prompt is shown exactly while the player is holding on.
            releaseInfo.SetActive(playerRb.isKinematic);

            // Fire1 butonuna basma (Mouse veya Joystick)
            if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("FireButton"))
            {
                // GetMouseButtonDown is true for a single frame, and FixedUpdate may not run in
                // that frame. Latching the press keeps it until the next physics step.
                shouldStartGrapple = true;
            }
            // Fire1 basılı tutma (Mouse veya Joystick)
            if (Input.GetMouseButton(0) || Input.GetButton("FireButton"))
            {
                shouldPull = true;
            }
            else
            {
                shouldPull = false;
            }
            // Fire1 bırakma (Mouse veya Joystick)
            if (Input.GetMouseButtonUp(0) || Input.GetButtonUp("FireButton") || isActive == false)
            {
                // Fires on button release or whenever the component is inactive; hiding gunVfx
                // here pairs with UpdateRopeTransform turning it on.
                shouldStopGrapple = true;
                gunVfx.SetActive(false);
            }
        
    }

    /// <summary>
    /// BoxCast for 'IsLookingAtGrappleSurface'
    /// </summary>
    private bool IsLookingAtGrappleSurface()
    {
        Vector3 boxCenter = playerCamera.transform.position;
        RaycastHit boxHit;
        Vector3 direction = playerCamera.transform.forward;
        float boxWidth = 0.2f, boxHeight = 0.2f, boxDepth = 0.1f;
        float boxCastDistance = grappleReadyDistance;
        // Side effect: every call resets canGrapple and sets it true only on a hit. Update relies
        // on this to refresh the flag.
        canGrapple = false;
        if (Physics.BoxCast(boxCenter, new Vector3(boxWidth, boxHeight, boxDepth), direction, out boxHit, Quaternion.identity, boxCastDistance, grappleSurfaceLayer))
        {
            canGrapple = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// With requiresAuthority off, any client can send this, including from the RPC handler below.
    /// The server only relays the value to all clients.
    /// </summary>
    [Command(requiresAuthority = false)]
    public void CmdSetLeftHandRigWeight(float value)
    {
        // Tüm istemcilere aktarıyoruz
        RpcSetLeftHandRigWeight(value);
    }

    // ClientRpc: Sunucudan gönderilen mesajı tüm oyunculara yayar.
    [ClientRpc]
    void RpcSetLeftHandRigWeight(float value)
    {
        // Her istemci kendi rig constraint'inin weight değerini set eder.
        leftHandRig.weight = value;
    }

    /// <summary>
    /// Runs on the server. LookRotation(normal) points the prefab's forward axis out of the
    /// surface. The hook is spawned for everyone, and the hand target is set to the prefab's first
    /// child, which must exist.
    /// </summary>
    [Command]
    void CmdSpawnObject(Vector3 position, Vector3 normal)
    {
        if (spawnPrefab != null)
        {
            // Yüzey normaline bakacak şekilde spawn
            Quaternion rotation = Quaternion.LookRotation(normal);
            GameObject spawnedObject = Instantiate(spawnPrefab, position, rotation);
            NetworkServer.Spawn(spawnedObject);
            leftHandRig.weight = 1;
            leftHandFPos.pos = spawnedObject.transform.GetChild(0).transform;
            RpcSetHandPosition(spawnedObject);
        }
    }
    
    /// <summary>
    /// Each client turns the hand IK on through the server and aims its follow script at the hook's
    /// first child. The null check covers a client that could not resolve the object.
    /// </summary>
    [ClientRpc]
    void RpcSetHandPosition(GameObject spawnedObject)
    {
        if (spawnedObject != null)
        {
            CmdSetLeftHandRigWeight(1);
            leftHandFPos.pos = spawnedObject.transform.GetChild(0).transform;
        }
    }
    /// <summary>
    /// Flags are handled as start, then pull, then stop. A press and release landing in the same
    /// interval start and stop within one step.
    /// </summary>
    void FixedUpdate()
    {
        if (shouldStartGrapple)
        {
            StartGrapple();
            shouldStartGrapple = false;
        }

        if (shouldPull)
        {
            if (isActive)
            {
                // With a 0.02 s fixed step and the defaults this adds 0.1 per step: 10, 10.1, 10.2
                // and so on up to 30.
                currentPullSpeed = Mathf.Min(currentPullSpeed + pullIncreaseRate * Time.fixedDeltaTime, maxPullSpeed);
                Pull();
            }

        }
        else
        {
            // Releasing the button resets the ramp, so each new hold starts again from
            // basePullSpeed.
            currentPullSpeed = basePullSpeed;
            manager.fpc.isGrapling = false;
        }

        if (shouldStopGrapple)
        {
            StopGrapple();
            shouldStopGrapple = false;
        }
    }

    /// <summary>
    /// Uses a wider box (half-extents 1 x 1 x 0.1) than the grab check and reaches up to
    /// maxDistance on grappleLayer. On a miss nothing changes.
    /// </summary>
    void StartGrapple()
    {
        Vector3 boxCenter = playerCamera.transform.position;
        RaycastHit boxHit;
        Vector3 direction = playerCamera.transform.forward;
        float boxWidth = 1f, boxHeight = 1f, boxDepth = 0.1f;
        if (Physics.BoxCast(boxCenter, new Vector3(boxWidth, boxHeight, boxDepth), direction, out boxHit, Quaternion.identity, maxDistance, grappleLayer))
        {
            manager.animationManager.anim.SetBool("isPull", true);
            grapplePoint = boxHit.point;
            isGrappling = true;
            hookedObject = boxHit.rigidbody;
            // Only kinematic bodies are moved directly. Dynamic bodies and surfaces without a
            // Rigidbody both set fpc.isGrapling.
            if (hookedObject != null && hookedObject.isKinematic)
            {
                isHookedObjectKinematic = true;
            }
            else
            {
                manager.fpc.isGrapling = true;
                isHookedObjectKinematic = false;
            }
            currentPullSpeed = basePullSpeed;
            // Starting a pull ends any hold, because forces have no effect on a kinematic body.
            playerRb.isKinematic = false;
            UpdateRopeTransform();
            if (playerRb.isKinematic == false)
            {
                // Clears the hold animation and the hand IK, since the hand has left the surface.
                manager.animationManager.anim.SetBool("isGrab", false);
                CmdSetLeftHandRigWeight(0);
                isGrap = false;

            }
        }
    }

    void Pull()
    {
        if (!isGrappling)
        {
            return;
        }
        else if (isActive == false)
        {
            return;
        }

        if (hookedObject != null)
        {
            // Follows a moving hooked body, so the rope and the direction track it.
            grapplePoint = hookedObject.position;
        }

        UpdateRopeTransform();

        float distanceToTarget = Vector3.Distance(hookPoint.position, grapplePoint);
        float pullFactor = 1f;

        if (distanceToTarget <= pullStartDistance)
        {
            // Damping starts inside pullStartDistance. With the default 1, a distance of 0.5 gives
            // a factor of 0.5, and 0.05 is clamped up to minPullFactor, 0.1.
            pullFactor = Mathf.Clamp(distanceToTarget / pullStartDistance, minPullFactor, 1f);
        }

        // Pull yönü; yukarıya doğru ek upSpeed faktörü de dikkate alınıyor.
        Vector3 pullDirection = (grapplePoint - hookPoint.position).normalized;
        // With the defaults this is 10 * 0.009 * 1 = 0.09 up. It is added to the unit direction
        // before renormalising, so it only tilts the pull slightly upward.
        Vector3 upwardForce = Vector3.up * (currentPullSpeed * upSpeed * pullFactor);

        if (hookedObject != null)
        {
            if (isHookedObjectKinematic)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step. The object moves at
                // objectPullSpeed * pullFactor units per second and never passes hookPoint.
                hookedObject.position = Vector3.MoveTowards(hookedObject.position, hookPoint.position, objectPullSpeed * Time.deltaTime * pullFactor);
            }
            else
            {
                NetworkIdentity hookedObjectIdentity = hookedObject.GetComponent<NetworkIdentity>();
                if (hookedObjectIdentity != null)
                {
                    if (isServer)
                    {
                        // -pullDirection points from the target back to the hook, plus half a unit
                        // of lift. Its length is at most 1.5, which the command clamp relies on. A
                        // host applies the force directly; a client goes through the command.
                        ApplyForceOnServer(hookedObjectIdentity.netId, (-pullDirection + Vector3.up * 0.5f) * pullFactor, objectPullSpeed);
                    }
                    else
                    {
                        CmdApplyForce(hookedObjectIdentity.netId, (-pullDirection + Vector3.up * 0.5f) * pullFactor, objectPullSpeed);
                    }
                }
            }
        }
        else
        {
            // The normalised direction times the speed gives an acceleration that ignores the
            // player's mass.
            playerRb.AddForce((pullDirection + upwardForce).normalized * currentPullSpeed * pullFactor, ForceMode.Acceleration);
        }
    }

    /// <summary>
    /// Looks up the object by netId among spawned objects, pushes it on the server, then replicates
    /// the same push to clients.
    /// </summary>
    [Server]
    void ApplyForceOnServer(uint objectNetId, Vector3 force, float pullSpeed)
    {
        if (NetworkServer.spawned.TryGetValue(objectNetId, out var identity) && identity != null)
        {
            Rigidbody rb = identity.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.AddForce(force * pullSpeed, ForceMode.Acceleration);
                RpcApplyForce(objectNetId, force, pullSpeed);
            }
        }
    }

    [Command]
    void CmdApplyForce(uint objectNetId, Vector3 force, float pullSpeed)
    {
        // A NaN or infinite vector would poison the rigidbody, so such a vector is dropped. The
        // clamp and the server's own objectPullSpeed bound the force.
        float forceSqr = force.sqrMagnitude;
        if (float.IsNaN(forceSqr) || float.IsInfinity(forceSqr))
        {
            return;
        }
        // Pull() gönderdiği yön vektörü (-pullDirection + Vector3.up * 0.5f) * pullFactor en fazla 1.5 uzunluğundadır.
        ApplyForceOnServer(objectNetId, Vector3.ClampMagnitude(force, 1.5f), objectPullSpeed);
    }

    [ClientRpc]
    void RpcApplyForce(uint objectNetId, Vector3 force, float pullSpeed)
    {
        // The host skips this because ApplyForceOnServer has already pushed its copy.
        if (!isServer && NetworkClient.spawned.TryGetValue(objectNetId, out var identity))
        {
            Rigidbody rb = identity.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.AddForce(force * pullSpeed, ForceMode.Acceleration);
            }
        }
    }

    /// <summary>
    /// Has no precondition; Space calls it even when no pull is active. A zero scale hides both
    /// ropes.
    /// </summary>
    void StopGrapple()
    {
        isGrappling = false;
        hookedObject = null; // Rigidbody referansını sıfırla
        currentPullSpeed = basePullSpeed; // Çekme hızını sıfırla

        manager.animationManager.anim.SetBool("isPull", false);

        if (rope != null)
        {
            rope.localScale = Vector3.zero;
        }
        if (clientRope != null)
        {
            clientRope.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// İp (ör. bir Cube) konum & ölçek güncellemesi.
    /// </summary>
    void UpdateRopeTransform()
    {
        // Inactive players draw no rope and keep the VFX in its current state. Past this check the
        // VFX turns on, even if the rope references are missing.
        if (isActive == false)
        {
            return;
        }
        gunVfx.SetActive(true);

        if (rope == null || hookPoint == null)
            return;

        // İpin hookPoint ile grapplePoint arasında konumlanması
        Vector3 ropePosition = (hookPoint.position + grapplePoint) / 2f;
        rope.position = ropePosition;
        rope.LookAt(grapplePoint);

        float distance = Vector3.Distance(hookPoint.position, grapplePoint);
        // Normal ipin genişliğini Inspector'daki normalRopeScale'den alıyoruz.
        rope.localScale = new Vector3(normalRopeScale.x, normalRopeScale.y, distance);

        // İstemcinin kendi grapple ipi (örnek)
        if (clientRope == null || clientPoint == null)
            return;
        // Same layout for the second rope, measured from clientPoint instead of hookPoint.
        Vector3 clientRopePosition = (clientPoint.position + grapplePoint) / 2f;
        clientRope.position = clientRopePosition;
        clientRope.LookAt(grapplePoint);
        float distance2 = Vector3.Distance(clientPoint.position, grapplePoint);
        clientRope.localScale = new Vector3(normalRopeScale.x, normalRopeScale.y, distance2);
    }
}
