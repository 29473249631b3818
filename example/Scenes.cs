// The scenes of the build list, built in code with the objects, components and references that the scripts read.
using System;
using System.Collections.Generic;
using System.Linq;
using CMF;
using Mirror;
using PathCreation.Examples;
using RopeToolkit;
using SickscoreGames.HUDNavigationSystem;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene of the build list in code: each scene method creates objects through the
/// small helpers below, adds components and fills the fields that the game's scripts read instead
/// of loading authored scenes. StartGame builds the menu and, while gamePlayer is null, the two
/// player prefabs, which it then hands to the network manager along with the lobby spawn points.
/// Design lays out the match on the layer numbers declared here, and Lobby builds a floor, a camera
/// and spawn points. Off disables a behaviour and returns it, so a component can be added, disabled
/// and stored in one expression, and Ui stacks slide-list elements at a shared off-screen x.
/// </summary>
public static class Scenes
{
    /// <summary>The layers that the player's tools look for; water is layer 4.</summary>
    public const int Water = 4, GrappleSurface = 6, GrappleTarget = 7, Wall = 8, CustomWall = 9, Vault = 10, Box = 11;

    /// <summary>
    /// Built together by StartGame only while gamePlayer is null, so later loads of build index 0
    /// reuse the pair built first instead of making a second set of prefabs.
    /// </summary>
    static GameObject lobbyPlayer, gamePlayer;

    static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] types)
    {
        // The GameObject constructor adds each listed type at creation, so components are present
        // before any field of theirs is set.
        var g = new GameObject(name, types);
        // Passing false keeps the local values as given rather than adjusting them to hold the
        // world position; a null parent leaves the object at the scene root, where the local
        // position set next is its world position.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = localPosition;
        return g;
    }

    /// <summary>A UI element; one in a panel's slide list starts hidden at x -1528.</summary>
    static T Ui<T>(string name, GameObject panel, List<RectTransform> slideList) where T : Component
    {
        // The list's Count is read before the element is added, so its index sets its height: the
        // first goes to (-1528, 300, 0), the second to (-1528, 200, 0), the fifth to (-1528, -100,
        // 0); with no list it sits at the panel's origin.
        var position = slideList == null ? Vector3.zero : new Vector3(-1528f, 300f - 100f * slideList.Count, 0f);
        var g = Obj(name, panel.transform, position, typeof(RectTransform), typeof(Image), typeof(T));
        // The cast holds because RectTransform was among the added types and replaces the plain
        // Transform.
        slideList?.Add((RectTransform)g.transform);
        return g.GetComponent<T>();
    }

    /// <summary>
    /// With no calls the button is returned with an empty onClick, as the Host and Join buttons
    /// are, for the script that receives it to wire.
    /// </summary>
    static Button Button(string name, GameObject panel, List<RectTransform> slideList, params UnityAction[] calls)
    {
        var button = Ui<Button>(name, panel, slideList);
        // Persistent listeners are stored in the event itself, so they run on onClick.Invoke,
        // which is how Game's Line clicks a button by name.
        foreach (var call in calls) UnityEventTools.AddPersistentListener(button.onClick, call);
        return button;
    }

    static GameObject Panel(string name, GameObject canvas, out List<RectTransform> slideList)
    {
        // The out list is usually a menu field passed directly, so the menu holds the very list
        // that later Ui calls add to.
        slideList = new List<RectTransform>();
        return Obj(name, canvas.transform, Vector3.zero, typeof(RectTransform), typeof(CanvasGroup));
    }

    static T Off<T>(T behaviour) where T : Behaviour
    {
        // Returning the argument with its own type lets a caller add, disable and keep a component
        // in one expression.
        behaviour.enabled = false;
        return behaviour;
    }

    /// <summary>A category's items; the first one shows.</summary>
    static List<GameObject> Items(string category, int count, Transform parent) =>
        Enumerable.Range(0, count).Select(i =>
        {
            // Item names are the category, an underscore and the index, one unit above the parent;
            // Hair with a count of 4 gives Hair_0 to Hair_3.
            var item = Obj(category + "_" + i, parent, Vector3.up);
            // Only index 0 starts active, so Hair_0 shows and Hair_1 to Hair_3 are hidden.
            item.SetActive(i == 0);
            return item;
        }).ToList();

    /// <summary>
    /// Shared by both prefabs' network customizers and the menu's customizer; the custom panel in
    /// StartGame lists the four names on its own, so a category added here gets no Prev and Next
    /// row unless it is added there too.
    /// </summary>
    static readonly (string name, int count)[] categories = { ("Body", 3), ("Hair", 4), ("Cloth", 3), ("Bag", 2) };

    static List<NetworkCharacterCustomizer.ItemCategory> Looks(Transform parent) =>
        categories.Select(c => new NetworkCharacterCustomizer.ItemCategory { categoryName = c.name, items = Items(c.name, c.count, parent) }).ToList();

    static TextMeshProUGUI NameLabel(Transform parent, float height)
    {
        // The label sits at the origin of a canvas raised to the given height; StartGame reaches
        // that canvas through the label's transform.parent.
        var canvas = Obj("NameCanvas", parent, new Vector3(0f, height, 0f), typeof(RectTransform));
        return Obj("NameLabel", canvas.transform, Vector3.zero, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
    }

    static GameObject Prefab(string name, params Type[] types)
    {
        var prefab = Engine.Prefab(name);
        // Components are added after Engine.Prefab returns the object, so each listed type is
        // present on the prefab before any caller sets its fields.
        foreach (var type in types) prefab.AddComponent(type);
        return prefab;
    }

    /// <summary>A hook spike's child 0: the start point, which floats in the wind once the spike starts.</summary>
    static WindFloat StartPoint(GameObject spike) => Off(Obj("StartPoint", spike.transform, Vector3.zero, typeof(WindFloat)).GetComponent<WindFloat>());

    /// <summary>
    /// Every call makes a new material on the Standard shader, named so that Print can tell the
    /// materials apart.
    /// </summary>
    static Material Material(string name) => new Material(Shader.Find("Standard")) { name = name };

    static GameObject SpawnPoints(string name, Vector3 position)
    {
        var parent = Obj(name, null, position);
        // Four children named by turning "Points" into "Point" plus 1 to 4, spaced two apart at
        // local x -3, -1, 1 and 3; under Design's parent at (0, 1, 0) the first is at (-3, 1, 0),
        // the origin its summary measures from.
        for (int i = 0; i < 4; i++) Obj(name.Replace("Points", "Point") + (i + 1), parent.transform, new Vector3(2f * i - 3f, 0f, 0f));
        return parent;
    }

    /// <summary>The lobby player: its looks and name shown over the network, and hands reaching for the camera.</summary>
    static void LobbyPlayer()
    {
        // The lobby prefab carries a network identity and the networked customizer, whose items
        // and name label are filled next.
        lobbyPlayer = Prefab("LobbyPlayer", typeof(NetworkIdentity), typeof(NetworkCharacterCustomizer));
        var looks = lobbyPlayer.GetComponent<NetworkCharacterCustomizer>();
        looks.allCategories = Looks(lobbyPlayer.transform);
        looks.nameText = NameLabel(lobbyPlayer.transform, 2.3f);
        foreach (var (side, x) in new[] { ("Left", -0.4f), ("Right", 0.4f) })
        {
            // Each hand target and its IK constraint start at the same point, mirrored at x -0.4
            // and 0.4.
            var at = new Vector3(x, 1.2f, 0.3f);
            var hand = Obj(side + "HandTarget", lobbyPlayer.transform, at, typeof(LobbyFollowPos)).GetComponent<LobbyFollowPos>();
            hand.ik = Obj(side + "HandIK", lobbyPlayer.transform, at, typeof(TwoBoneIKConstraint)).GetComponent<TwoBoneIKConstraint>();
        }
    }

    /// <summary>
    /// The game player: every player script wired by its fields; the tools, camera and HUD stay off until
    /// its GameManager, itself off until Ready, turns them on for the local player.
    /// </summary>
    static void GamePlayer()
    {
        // The root carries the body and a 0.8 by 2 by 0.8 box collider; the prefab is also kept in
        // gamePlayer for StartGame's network manager.
        var player = gamePlayer = Prefab("GamePlayer", typeof(NetworkIdentity), typeof(Rigidbody), typeof(BoxCollider));
        player.tag = "Player";
        player.GetComponent<BoxCollider>().size = new Vector3(0.8f, 2f, 0.8f);
        // Each script from here to SmoothLookAt is added disabled; NoClipMode, PlayerJumpAssist,
        // the customizer, the ready script and the navigation element stay enabled.
        var manager = Off(player.AddComponent<GameManager>());
        var input = Off(player.AddComponent<InputManager>());
        var fpc = Off(player.AddComponent<FirstPersonController>());
        var wasd = Off(player.AddComponent<TransformWASD>());
        var grapple = Off(player.AddComponent<GrapplingHook>());
        var spear = Off(player.AddComponent<MizrakAtici>());
        var placement = Off(player.AddComponent<ObjectPlacementSystem>());
        var ping = Off(player.AddComponent<pingSystem>());
        var vaulting = Off(player.AddComponent<Vaulting>());
        var marker = Off(player.AddComponent<WallMarkerColor>());
        var look = Off(player.AddComponent<SmoothLookAt>());
        var noClip = player.AddComponent<NoClipMode>();
        // Layer masks are bit flags, so Box (11) becomes 1 << 11 = 2048.
        player.AddComponent<PlayerJumpAssist>().boxLayer = 1 << Box;
        var looks = player.AddComponent<NetworkCharacterCustomizer>();
        var ready = player.AddComponent<OnlineReadyLocalPlayer>();
        var navElement = player.AddComponent<HUDNavigationElement>();

        // With the collider 2 tall and centred on the root, it spans y -1 to 1, so the model one
        // unit down stands at the collider's bottom.
        var model = Obj("Model", player.transform, Vector3.down, typeof(Animator), typeof(AnimationManager), typeof(PlayerSpeedControl), typeof(SkinnedMeshRenderer), typeof(Outline));
        var animation = Off(model.GetComponent<AnimationManager>());
        animation.FirstPersonController = fpc;
        looks.allCategories = Looks(model.transform);
        var hips = Obj("Hips", model.transform, Vector3.up);
        var head = Obj("Head", model.transform, new Vector3(0f, 1.7f, 0f), typeof(MeshRenderer), typeof(Outline));
        var backpack = Obj("Backpack", model.transform, new Vector3(0f, 1.3f, -0.3f), typeof(MeshRenderer));
        FollowPos Hand(string name, Vector3 at)
        {
            // Each follower is disabled and its IK constraint is placed at the same point under
            // the model.
            var hand = Off(Obj(name + "Target", model.transform, at, typeof(FollowPos)).GetComponent<FollowPos>());
            hand.ik = Obj(name + "IK", model.transform, at, typeof(TwoBoneIKConstraint)).GetComponent<TwoBoneIKConstraint>();
            return hand;
        }
        var leftHand = Hand("LeftHand", new Vector3(-0.4f, 1.2f, 0.3f));
        var rightHand = Hand("RightHand", new Vector3(0.4f, 1.2f, 0.3f));
        var gunHand = Hand("GunHand", new Vector3(0.3f, 1.3f, 0.4f));
        var gun = Obj("Gun", model.transform, new Vector3(0.3f, 1.3f, 0.4f), typeof(MeshRenderer));
        // The gun hand follows the gun, which shares its starting point.
        gunHand.pos = gun.transform;
        var gunVfx = Obj("GunVfx", gun.transform, new Vector3(0f, 0f, 0.3f));
        // The muzzle effect starts inactive and is handed to the grappling hook below.
        gunVfx.SetActive(false);
        var rightRest = Obj("RightHandRest", player.transform, new Vector3(0.4f, 0.2f, 0.3f));
        // The right hand rests at a point on the player root, which SmoothLookAt also receives as
        // its default position.
        rightHand.pos = rightRest.transform;
        var ropeStart = Obj("RopeStart", player.transform, new Vector3(0.4f, 0.3f, 0.4f));
        var ropeEnd = Obj("RopeEnd", player.transform, new Vector3(0.2f, 0.6f, 0.9f));
        // The grip starts at RopeStart's local position; both are children of the root, so the
        // grip and its start point coincide until it moves.
        var ropeGrip = Obj("RopeGrip", player.transform, ropeStart.transform.localPosition, typeof(TimedMover)).GetComponent<TimedMover>();
        ropeGrip.startPoint = ropeStart.transform;
        ropeGrip.endPoint = ropeEnd.transform;
        var rope = Obj("GrappleRope", player.transform, Vector3.zero, typeof(MeshRenderer)).transform;
        // A zero scale hides the rope; the grappling hook's normalRopeScale holds the scale for
        // when it shows.
        rope.localScale = Vector3.zero;

        var mixComps = Obj("MixComps", player.transform, Vector3.zero);
        // Everything under MixComps, the camera and the HUD, stays inactive until the object is
        // activated; the manager receives it below.
        mixComps.SetActive(false);
        var cameraObject = Obj("PlayerCamera", mixComps.transform, new Vector3(0f, 0.7f, 0f), typeof(Camera), typeof(ThirdPersonCameraController), typeof(CameraMaterialChange), typeof(RopeShooter), typeof(GunSway));
        cameraObject.tag = "MainCamera";
        var camera = cameraObject.GetComponent<Camera>();
        var rig = Obj("RigFollowPos", cameraObject.transform, Vector3.zero).transform;
        var hookPoint = Obj("HookPoint", rig, new Vector3(0.3f, -0.2f, 0.5f)).transform;
        var gunPos = Obj("GunPos", rig, new Vector3(0.3f, -0.3f, 0.6f)).transform;
        var hud = Obj("HUD", mixComps.transform, Vector3.zero, typeof(RectTransform));
        var slots = Obj("Slots", hud.transform, new Vector3(0f, -450f, 0f), typeof(RectTransform), typeof(SlotSelector)).GetComponent<SlotSelector>();
        // Three slots at x 100 * i - 200: -100, 0 and 100, 450 below the HUD origin.
        slots.slots = Enumerable.Range(1, 3).Select(i =>
        {
            // A null slide list puts the slot at the panel origin, so its position is set right
            // after.
            var slot = Ui<Image>("Slot" + i, slots.gameObject, null).gameObject;
            slot.transform.localPosition = new Vector3(100f * i - 200f, 0f, 0f);
            // Each slot gets an inactive Highlight child.
            Ui<Image>("Highlight", slot, null).gameObject.SetActive(false);
            return slot;
        }).ToArray();
        GameObject Info(string name, string text)
        {
            // Hint texts start inactive and are stored on the grappling hook.
            var info = Ui<TextMeshProUGUI>(name, hud, null);
            info.text = text;
            info.gameObject.SetActive(false);
            return info.gameObject;
        }
        grapple.grapInfo = Info("GrabInfo", "F: grab");
        grapple.releaseInfo = Info("ReleaseInfo", "Space: let go");
        marker.markerImage = Ui<Image>("Marker", hud, null);
        var hookMarker = Ui<UIFollow3DObject>("HookMarker", hud, null);
        // The hook marker tracks the hook point under the camera rig with no offset, through the
        // player camera.
        hookMarker.targetObject = hookPoint;
        hookMarker.offset = Vector3.zero;
        hookMarker.mainCamera = camera;
        var readyCanvas = Obj("ReadyCanvas", player.transform, Vector3.zero, typeof(RectTransform));
        // The Ready canvas hangs from the root, outside MixComps, so the button is not hidden with
        // the HUD.
        Button("Ready", readyCanvas, null, ready.ReadyForStart);

        manager.placementSystem = placement;
        manager.fpc = fpc;
        manager.playerCam = cameraObject.transform;
        manager.inputManager = input;
        manager.animationManager = animation;
        (manager.followPos, manager.followPos2, manager.followPos3) = (leftHand, rightHand, gunHand);
        manager.mixComps = mixComps;
        manager.vaulting = vaulting;
        manager.spear = spear;
        manager.characterCustomizer = looks;
        // Both manager fields receive the same TransformWASD.
        manager.wASDMovement = manager.wasd = wasd;
        manager.CamControll = cameraObject.GetComponent<ThirdPersonCameraController>();
        // The chained assignment gives the manager and the customizer the same name label, 1.3
        // above the root.
        manager.playerNameUi = looks.nameText = NameLabel(player.transform, 1.3f);
        // The manager and the ready script share the root's Rigidbody.
        manager.playerRigidbody = ready.body = player.GetComponent<Rigidbody>();
        manager.leftHandRig = leftHand.transform;
        manager.rightHandRig = rightHand.transform;
        manager.grapplingHook = grapple;
        manager.wallMarkerColor = marker;
        manager.rigFollowPos = rig;
        manager.gunPos = gunPos;
        manager.gun = gun.transform;
        manager.smoothLook = look;
        // Passing true includes inactive children, so the Outline on both the model and the head
        // are collected.
        manager.outlines = player.GetComponentsInChildren<Outline>(true).ToList();
        manager.navPlayer = navElement;
        manager.pingSys = ping;
        // Four scripts point back to the same manager.
        ready.manager = input.manager = vaulting.manager = look.manager = manager;
        input.animationManager = animation;

        grapple.playerCamera = ping.playerCamera = marker.playerCamera = camera;
        // GrappleTarget (7) becomes mask 128 and GrappleSurface (6) mask 64.
        grapple.grappleLayer = 1 << GrappleTarget;
        grapple.grappleSurfaceLayer = 1 << GrappleSurface;
        grapple.rope = rope;
        grapple.normalRopeScale = new Vector3(0.05f, 0.05f, 1f);
        grapple.gunVfx = gunVfx;
        grapple.leftHandRig = leftHand.ik;
        grapple.leftHandFPos = leftHand;
        // The spike prefab's child 0 is its start point, stored both as the wind float and as its
        // transform.
        var spike = Prefab("HookSpike", typeof(NetworkIdentity), typeof(HookSpikeDestroy));
        var spikeScript = spike.GetComponent<HookSpikeDestroy>();
        spikeScript.windFloat = StartPoint(spike);
        spikeScript.startpoint = spikeScript.windFloat.transform;
        grapple.spawnPrefab = spike;

        // Four scripts aim from the camera's transform.
        spear.cameraTransform = placement.cameraTransform = wasd.cameraTransform = noClip.cameraTransform = cameraObject.transform;
        spear.spawnPoint = hookPoint;
        spear.mizrakPrefab = Prefab("Spear", typeof(NetworkIdentity), typeof(MeshRenderer));
        spear.previewValidPrefab = Prefab("SpearPreviewValid", typeof(MeshRenderer));
        spear.previewInvalidPrefab = Prefab("SpearPreviewInvalid", typeof(MeshRenderer));
        // The spear and wall marker share the Wall mask, 1 << 8 = 256.
        spear.duvarLayer = marker.wallLayer = 1 << Wall;
        placement.previewValidPrefab = Prefab("PlacementPreviewValid", typeof(MeshRenderer));
        placement.previewInvalidPrefab = Prefab("PlacementPreviewInvalid", typeof(MeshRenderer));
        placement.placedPrefab = Prefab("PlacedObject", typeof(NetworkIdentity), typeof(BoxCollider));
        // Placement raycasts use Unity's default layer set rather than a tool layer.
        placement.placementMask = Physics.DefaultRaycastLayers;
        ping.objectPrefab = Prefab("Ping", typeof(NetworkIdentity), typeof(MeshRenderer));
        vaulting.vaultLayer = 1 << Vault;
        marker.customWallLayer = 1 << CustomWall;
        // SmoothLookAt turns the rope toward the camera and uses the right hand, the grip and the
        // rest point as its positions.
        look.target = rope;
        look.cam = cameraObject.transform;
        look.rFpos = rightHand;
        look.roop = ropeGrip.transform;
        look.defPos = rightRest.transform;

        var fade = cameraObject.GetComponent<CameraMaterialChange>();
        fade.playerCamera = camera;
        // The fade script works on the model, the hips and the head and backpack renderers, each
        // with a default and a fade material.
        fade.player = model.transform;
        fade.hips = hips.transform;
        fade.bag = backpack.GetComponent<MeshRenderer>();
        fade.head = head.GetComponent<MeshRenderer>();
        (fade.defaultMaterial, fade.closeMaterial) = (Material("Body"), Material("BodyFade"));
        (fade.bagMatDef, fade.bagMatFade) = (Material("Bag"), Material("BagFade"));
        (fade.headMatDef, fade.headMatFade) = (Material("Head"), Material("HeadFade"));
        var ropeShooter = cameraObject.GetComponent<RopeShooter>();
        ropeShooter.playerCamera = camera;
        ropeShooter.player = player.transform;
        // RopeShooter rides on the camera and spawns rope copies from its own prefab.
        ropeShooter.ropePrefab = Prefab("Rope", typeof(MeshRenderer));
        // GunSway moves the gun itself.
        cameraObject.GetComponent<GunSway>().weaponTransform = gun.transform;
    }

    /// <summary>
    /// Two vertex rows make a flat strip: x alternates 0 and 0.1, z steps back 0.1 per pair.
    /// </summary>
    static Mesh Strip(int segments)
    {
        var mesh = new Mesh { name = "Strip" };
        // For 5 segments, 12 vertices run back to z -0.5.
        mesh.vertices = Enumerable.Range(0, 2 * segments + 2).Select(i => new Vector3(i % 2 * 0.1f, 0f, -(i / 2) * 0.1f)).ToArray();
        // Each segment is two triangles; segment 0 gives (0, 2, 1) and (1, 2, 3), so 5 segments
        // need 30 indices.
        mesh.triangles = Enumerable.Range(0, segments).SelectMany(i => new[] { 2 * i, 2 * i + 2, 2 * i + 1, 2 * i + 1, 2 * i + 2, 2 * i + 3 }).ToArray();
        return mesh;
    }

    /// <summary>Build index 0: the menu with the character customizer, settings and the network HUD.</summary>
    public static void StartGame()
    {
        var camera = Obj("Main Camera", null, Vector3.zero, typeof(Camera));
        camera.tag = "MainCamera";
        // Direction sits one unit ahead of the camera and is handed to the network HUD.
        var direction = Obj("Direction", camera.transform, Vector3.forward);

        var character = Obj("Character", null, Vector3.zero);
        var customizer = character.AddComponent<CharacterCustomizer>();
        foreach (var (category, count) in categories)
            customizer.allCategories.Find(c => c.categoryName == category).items = Items(category, count, character.transform);
        var charm = Obj("Charm", character.transform, new Vector3(0.3f, 0.9f, -0.2f));
        // The charm is tipped -85 degrees about x, its weight 0.1 along the charm's forward.
        charm.transform.localEulerAngles = new Vector3(-85f, 0f, 0f);
        charm.AddComponent<CharmSwinger>();
        Obj("CharmWeight", charm.transform, Vector3.forward * 0.1f).AddComponent<CharmFollower>();
        var whip = Obj("Whip", character.transform, new Vector3(0f, 1.6f, -0.2f), typeof(MeshRenderer));
        // A 5-segment strip for the whip effect.
        whip.AddComponent<MeshFilter>().mesh = Strip(5);
        whip.AddComponent<MeshWhipEffect>();
        customizer.nameDisplay = NameLabel(character.transform, 2.3f);
        // LookAtCamera goes on the label's parent, the NameCanvas that NameLabel made.
        customizer.nameDisplay.transform.parent.gameObject.AddComponent<LookAtCamera>();

        var dragMover = camera.AddComponent<CharacterDragMover>();
        dragMover.character = character.transform;
        // The lobby plane is 20 by 1 by 20 at y 129, top at 129.5, and inactive; the lobby spawn
        // points at y 130 sit 0.5 above its top.
        var plane = Obj("LobbyPlane", null, new Vector3(-12f, 129f, -20f), typeof(BoxCollider));
        plane.GetComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
        plane.SetActive(false);

        var canvas = Obj("Canvas", null, Vector3.zero, typeof(RectTransform), typeof(MaterialOverrider));
        var menu = Obj("MenuManager", null, Vector3.zero).AddComponent<mainMenuManager>();
        menu.dragMover = dragMover;

        // Main buttons run down the slide list at y 300, 200, 100, 0 and -100.
        menu.mainPanel = Panel("MainPanel", canvas, out menu.mainButtonsList);
        Button("Play", menu.mainPanel, menu.mainButtonsList, menu.StartGame);
        Button("Custom", menu.mainPanel, menu.mainButtonsList, menu.GetCustomButtons);
        Button("Settings", menu.mainPanel, menu.mainButtonsList, menu.GetSettingsMenu);
        Button("Online", menu.mainPanel, menu.mainButtonsList, menu.GetOnlineMenu);
        Button("Quit", menu.mainPanel, menu.mainButtonsList, menu.ExitApp);

        menu.customPanel = Panel("CustomPanel", canvas, out menu.customButtonList);
        foreach (var category in new[] { "Body", "Hair", "Cloth", "Bag" })
        {
            var row = Ui<RectTransform>(category + "Row", menu.customPanel, menu.customButtonList).gameObject;
            // The string listener passes the category name, so one Prev and one Next method serve
            // every row; both buttons sit at the row's origin.
            UnityEventTools.AddStringPersistentListener(Button(category + "Prev", row, null).onClick, customizer.PrevItem, category);
            UnityEventTools.AddStringPersistentListener(Button(category + "Next", row, null).onClick, customizer.NextItem, category);
        }
        // The name input, Save and back sit at the panel origin, outside the slide list.
        customizer.nameInput = Ui<TMP_InputField>("NameInput", menu.customPanel, null);
        Button("Save", menu.customPanel, null, customizer.SaveCustomization);
        Button("CustomBack", menu.customPanel, null, menu.GetMainButton);

        menu.settingsPanel = Panel("SettingsPanel", canvas, out menu.settingsButtonList);
        var settings = menu.settingsPanel.AddComponent<SettingsMenu>();
        // Each setting is a UI element in the slide list, stacked from y 300 down to -300 with
        // Apply.
        settings.qualityDropdown = Ui<TMP_Dropdown>("Quality", menu.settingsPanel, menu.settingsButtonList);
        settings.resolutionDropdown = Ui<TMP_Dropdown>("Resolution", menu.settingsPanel, menu.settingsButtonList);
        settings.msaDropdown = Ui<TMP_Dropdown>("AntiAliasing", menu.settingsPanel, menu.settingsButtonList);
        settings.inputMethodDropdown = Ui<TMP_Dropdown>("InputMethod", menu.settingsPanel, menu.settingsButtonList);
        settings.sensivitySlider = Ui<Slider>("Sensitivity", menu.settingsPanel, menu.settingsButtonList);
        settings.volumeSlider = Ui<Slider>("Volume", menu.settingsPanel, menu.settingsButtonList);
        settings.fullscreenToggle = Ui<Toggle>("Fullscreen", menu.settingsPanel, menu.settingsButtonList);
        Button("Apply", menu.settingsPanel, menu.settingsButtonList, settings.ApplySettings);
        Button("SettingsBack", menu.settingsPanel, null, menu.GetMainButton);

        if (gamePlayer == null)
        {
            LobbyPlayer();
            GamePlayer();
        }
        var net = Obj("NetworkManager", null, Vector3.zero).AddComponent<MyNetworkManager>();
        net.lobbyPlayerPrefab = lobbyPlayer;
        net.gamePlayerPrefab = gamePlayer;
        // GetComponentsInChildren returns the parent's own Transform first; Skip(1) leaves the
        // four spawn points.
        net.lobbySpawnTransforms = SpawnPoints("LobbySpawnPoints", new Vector3(-12f, 130f, -20f)).GetComponentsInChildren<Transform>().Skip(1).ToList();
        var roomHelper = Obj("RoomHelper", null, Vector3.zero).AddComponent<NetworkRoomManagerHelper>();

        menu.onlinePanel = Panel("OnlinePanel", canvas, out menu.onlineButtonList);
        var hud = Obj("NetworkHUD", null, Vector3.zero).AddComponent<SimpleNetworkHUD>();
        hud.ipInputField = Ui<TMP_InputField>("IPField", menu.onlinePanel, menu.onlineButtonList);
        hud.hostButton = Button("Host", menu.onlinePanel, menu.onlineButtonList);
        hud.joinButton = Button("Join", menu.onlinePanel, menu.onlineButtonList);
        // The two listeners run in the order given: the online menu closes, then the lobby opens.
        Button("Lobby", menu.onlinePanel, menu.onlineButtonList, menu.CloseOnlineMenu, menu.GetLobbyButton);
        Button("OnlineBack", menu.onlinePanel, null, menu.GetMainButton);
        hud.connectedComponents = new List<GameObject>();
        hud.canvasGroup = Obj("LobbyOverlay", canvas.transform, Vector3.zero, typeof(RectTransform), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        // The overlay starts fully transparent.
        hud.canvasGroup.alpha = 0f;
        hud.plane = plane;
        hud.cam = camera.transform;
        hud.dragMover = dragMover;
        hud.direction = direction.transform;

        menu.lobbyPanel = Panel("LobbyPanel", canvas, out menu.lobbyButtonList);
        // Start calls the network manager, and Leave the room helper.
        Button("Start", menu.lobbyPanel, menu.lobbyButtonList, net.StartGame);
        Button("Leave", menu.lobbyPanel, menu.lobbyButtonList, roomHelper.LeaveRoom);
        Button("LobbyBack", menu.lobbyPanel, null, menu.GetMainButton);
    }

    /// <summary>A box collider on a layer, for the bodies and the player's tools.</summary>
    static GameObject Block(string name, int layer, Vector3 position, Vector3 size, params Type[] types)
    {
        // BoxCollider is put first, so every block has one whatever else is listed.
        var block = Obj(name, null, position, types.Prepend(typeof(BoxCollider)).ToArray());
        block.layer = layer;
        block.GetComponent<BoxCollider>().size = size;
        return block;
    }

    /// <summary>
    /// The floor is 1 thick centred at y -0.5, so its top is y 0.
    /// </summary>
    static void Floor() => Block("Floor", 0, new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f));

    static void Trigger(GameObject g, Vector3 size)
    {
        var box = g.GetComponent<BoxCollider>();
        box.size = size;
        // Makes the box a trigger of the new size, so it detects overlaps without blocking.
        box.isTrigger = true;
    }

    /// <summary>
    /// Build index 1: the match, with the environment's networked and offline objects. From the first
    /// spawn point (-3, 1, 0), facing +Z: the jump-assist box and the wall ahead, the hookable box 45° to
    /// the left, the grapple surface within reach on the left, the vault ledge back-left, the grapple
    /// target and the custom wall behind, and water back-right. Further off, flown to with N: the chain
    /// sphere 18 to the right with the jump platform just ahead of its near side, and the moving
    /// platform and the ladder past the wall.
    /// </summary>
    public static void Design()
    {
        Floor();
        SpawnPoints("DesignSpawnPoints", new Vector3(0f, 1f, 0f));
        // Six ahead of the first spawn point (-3, 1, 0).
        Block("JumpBox", Box, new Vector3(-3f, 0.5f, 6f), new Vector3(2f, 1f, 3f));
        Block("Wall", Wall, new Vector3(-3f, 2.5f, 12f), new Vector3(6f, 5f, 0.5f));
        // At an offset of (-6, 6) from the spawn point, 45 degrees to the left.
        Block("HookBox", GrappleTarget, new Vector3(-9f, 0.5f, 6f), Vector3.one, typeof(Rigidbody), typeof(NetworkIdentity));
        Block("GrappleSurface", GrappleSurface, new Vector3(-5f, 1.5f, 0f), new Vector3(0.5f, 3f, 2f));
        var ledge = Block("VaultLedge", Vault, new Vector3(-7f, 0.6f, -4f), new Vector3(2f, 1.2f, 2f));
        // A second, trigger collider 2.6 wide around the 2-wide ledge reaches 0.3 past each side.
        var edge = ledge.AddComponent<BoxCollider>();
        (edge.size, edge.isTrigger) = (new Vector3(2.6f, 1.2f, 2.6f), true);
        Block("GrappleTarget", GrappleTarget, new Vector3(-3f, 2f, -16f), new Vector3(2f, 4f, 1f));
        Block("CustomWall", CustomWall, new Vector3(-3f, 2.5f, -22f), new Vector3(6f, 5f, 0.5f));
        // Block gives a unit box, then Trigger widens it to 3 by 0.5 by 3.
        Trigger(Block("Water", Water, new Vector3(1f, 0.25f, -4f), Vector3.one), new Vector3(3f, 0.5f, 3f));
        // Navigation starts disabled.
        Off(Obj("HUDNavigationSystem", null, Vector3.zero).AddComponent<HUDNavigationSystem>());
        // With a TimeController present, Print shows the time scale on it.
        Obj("TimeController", null, Vector3.zero, typeof(TimeController));

        // At x 15, 18 to the right of the spawn point; its trigger is 6 by 2 by 6.
        var chain = Obj("ChainSphere", null, new Vector3(15f, 1f, 0f), typeof(NetworkIdentity), typeof(BoxCollider), typeof(ChainSphere)).GetComponent<ChainSphere>();
        Trigger(chain.gameObject, new Vector3(6f, 2f, 6f));
        var rope = Obj("Rope", chain.transform, Vector3.zero, typeof(MeshRenderer));
        // Rope pieces stay disabled under the sphere.
        chain.rope = Off(rope.AddComponent<Rope>());
        chain.connection1 = Off(Obj("Connection1", chain.transform, Vector3.zero, typeof(RopeConnection)).GetComponent<RopeConnection>());
        chain.connection2 = Off(Obj("Connection2", chain.transform, Vector3.zero, typeof(RopeConnection)).GetComponent<RopeConnection>());
        chain.ropeMaterial = rope.GetComponent<MeshRenderer>().material = Material("Rope");

        // The trigger's centre is at x 12, the x of the sphere trigger's near side, 15 - 3.
        var jump = Obj("JumpPlatform", null, new Vector3(12f, 0.1f, 5f), typeof(NetworkIdentity), typeof(BoxCollider), typeof(JumpPlatform));
        Trigger(jump, new Vector3(3f, 0.5f, 3f));
        jump.GetComponent<JumpPlatform>().chainSphere = chain;

        var moving = Obj("MovingPlatform", null, new Vector3(0f, 0.1f, 20f), typeof(NetworkIdentity), typeof(Animator), typeof(BoxCollider), typeof(MovingPlatform));
        Trigger(moving, new Vector3(4f, 1f, 4f));
        // The platform drives its own animator, which starts disabled.
        moving.GetComponent<MovingPlatform>().animator = Off(moving.GetComponent<Animator>());

        var path = Obj("PathFollower", null, new Vector3(-10f, 3f, 20f), typeof(NetworkIdentity), typeof(PathFollower), typeof(EnableOnServer));
        // The path follower starts disabled and is the target of EnableOnServer.
        path.GetComponent<EnableOnServer>().targetObject = Off(path.GetComponent<PathFollower>());

        var ladder = Obj("Ladder", null, new Vector3(10f, 0f, 20f), typeof(Ladder)).GetComponent<Ladder>();
        ladder.door = Obj("Door", ladder.transform, new Vector3(0f, 1f, 0f)).transform;
        ladder.ladder = Obj("LadderBody", ladder.transform, new Vector3(0f, 0.5f, 0f), typeof(Rigidbody), typeof(BoxCollider)).transform;
        ladder.rb = ladder.ladder.GetComponent<Rigidbody>();
        // The ladder body is kinematic, so physics won't move it until that flag changes.
        ladder.rb.isKinematic = true;

        var spike = Obj("Spike", null, new Vector3(-5f, 4f, 10f), typeof(HookSpikeOffline)).GetComponent<HookSpikeOffline>();
        spike.windFloat = StartPoint(spike.gameObject);
        // The offline spike uses the same start point as the prefab.
        spike.startpoint = spike.windFloat.transform;
    }

    /// <summary>Build index 2: the lobby.</summary>
    public static void Lobby()
    {
        // Floor, a camera 10 behind and 3 up, and spawn points at y 1.
        Floor();
        Obj("Main Camera", null, new Vector3(0f, 3f, -10f), typeof(Camera)).tag = "MainCamera";
        SpawnPoints("LobbySpawnPoints", new Vector3(0f, 1f, 0f));
    }
}
