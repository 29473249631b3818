/*
 * Prepares a networked player object. Start locks and hides the cursor, caches sibling components,
 * and only on the owning client enables input, movement, animation, IK, grappling and HUD
 * components. That local path also points the scene's HUD navigation system at this player's
 * camera and transform, and moves the gun onto the rig follow target.
 */
using System.Collections.Generic;
using CMF;
using TMPro;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using Mirror;
using SickscoreGames.HUDNavigationSystem;

public class GameManager : NetworkBehaviour
{
    [Header("Player Components")]
    [SerializeField] public ObjectPlacementSystem placementSystem;
    public FirstPersonController fpc;
    public Transform playerCam;
    public InputManager inputManager;
    public AnimationManager animationManager;
    public FollowPos followPos, followPos2, followPos3;
    public GameObject mixComps;
    public Vaulting vaulting;
    public MizrakAtici spear;
    public NetworkCharacterCustomizer characterCustomizer;
    public TransformWASD wASDMovement;

    [Header("Camera and UI")]
    public ThirdPersonCameraController CamControll;
    public HUDNavigationSystem navigationSystem;
    public TextMeshProUGUI playerNameUi;

    [Header("Player Transform and Physics")]
    public Rigidbody playerRigidbody;

    [Header("Player Hands")]
    public Transform leftHandRig;
    public Transform rightHandRig;

    [Header("Gameplay Managers")]
    public GrapplingHook grapplingHook;
    public WallMarkerColor wallMarkerColor;
    public TransformWASD wasd;
    public Transform rigFollowPos;
    public Transform gunPos;
    public Transform gun;
    public SmoothLookAt smoothLook;

    [Header("Disabled Components")]
    public GameObject localFeetVfx1;
    public GameObject localFeetVfx2;

    public List<Outline> outlines;

    public HUDNavigationElement navPlayer;
    public pingSystem pingSys;
    void Start()
    {
        NetInitialize();
    }

    private void NetInitialize()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        // These replace any inspector values with components found on this GameObject. Each must
        // exist for the local player, or enabling it below throws.
        wasd = GetComponent<TransformWASD>();
        fpc = GetComponent<FirstPersonController>();
        placementSystem = GetComponent<ObjectPlacementSystem>();
        vaulting = GetComponent<Vaulting>();
        spear = GetComponent<MizrakAtici>();

        // isLocalPlayer is Mirror's flag for the instance owned by this client, so other players'
        // copies skip the setup.
        if (isLocalPlayer)
        {
            EnableLocalPlayerComponents();
        }
    }

    
    void EnableLocalPlayerComponents()
    {
        // Outlines are switched off only on the local player's own object.
        foreach (var outline in outlines)
        {
            outline.enabled = false;
        }
        wasd.enabled = true;
        characterCustomizer.enabled = true;
        spear.enabled = true;
        vaulting.enabled = true;
        placementSystem.enabled = true;
        pingSys.enabled = true;
        smoothLook.enabled = true;
        // Replaces the inspector value with a HUDNavigationSystem found in the scene. One must
        // exist, because the next lines use it without a null check.
        navigationSystem = FindAnyObjectByType<HUDNavigationSystem>();
        navigationSystem.PlayerCamera = playerCam.GetComponentInParent<Camera>();
        navigationSystem.PlayerController = gameObject.transform;
        navigationSystem.enabled = true;

        // rigFollowPos needs at least one child, or GetChild(0) throws.
        grapplingHook.hookPoint = rigFollowPos.transform.GetChild(0);
        // After parenting, the gun moves with the rig target, and the next lines snap it onto
        // gunPos.
        gun.SetParent(rigFollowPos);
        gun.transform.position = gunPos.position;
        gun.transform.rotation = gunPos.rotation;
        gun.transform.localScale = gunPos.transform.localScale;

        wasd.enabled = true;
        wallMarkerColor.enabled = true;
        grapplingHook.enabled = true;
        playerNameUi.gameObject.SetActive(false);
        followPos.enabled = true;
        followPos2.enabled = true;
        followPos3.enabled = true;
        fpc.enabled = true;
        inputManager.enabled = true;
        animationManager.enabled = true;
        mixComps.SetActive(true);
        // The local player's own navigation element is disabled, while remote copies keep theirs.
        navPlayer.enabled = false;
    }
}
