// The scenes of the build list, built in code with the objects, components and references that the scripts read.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] types)
    {
        var g = new GameObject(name, types);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = localPosition;
        return g;
    }

    /// <summary>A UI element; one in a panel's slide list starts hidden at x -1528.</summary>
    static T Ui<T>(string name, GameObject panel, List<RectTransform> slideList) where T : Component
    {
        var position = slideList == null ? Vector3.zero : new Vector3(-1528f, 300f - 100f * slideList.Count, 0f);
        var g = Obj(name, panel.transform, position, typeof(RectTransform), typeof(Image), typeof(T));
        slideList?.Add((RectTransform)g.transform);
        return g.GetComponent<T>();
    }

    static Button Button(string name, GameObject panel, List<RectTransform> slideList, params UnityAction[] calls)
    {
        var button = Ui<Button>(name, panel, slideList);
        foreach (var call in calls) UnityEventTools.AddPersistentListener(button.onClick, call);
        return button;
    }

    static GameObject Panel(string name, GameObject canvas, out List<RectTransform> slideList)
    {
        slideList = new List<RectTransform>();
        return Obj(name, canvas.transform, Vector3.zero, typeof(RectTransform), typeof(CanvasGroup));
    }

    static Mesh Strip(int segments)
    {
        var mesh = new Mesh { name = "Strip" };
        mesh.vertices = Enumerable.Range(0, 2 * segments + 2).Select(i => new Vector3(i % 2 * 0.1f, 0f, -(i / 2) * 0.1f)).ToArray();
        mesh.triangles = Enumerable.Range(0, segments).SelectMany(i => new[] { 2 * i, 2 * i + 2, 2 * i + 1, 2 * i + 1, 2 * i + 2, 2 * i + 3 }).ToArray();
        return mesh;
    }

    /// <summary>Build index 0: the menu with the character customizer, settings and the network HUD.</summary>
    public static void StartGame()
    {
        var camera = Obj("Main Camera", null, Vector3.zero, typeof(Camera));
        camera.tag = "MainCamera";
        var direction = Obj("Direction", camera.transform, Vector3.forward);

        var character = Obj("Character", null, Vector3.zero);
        var customizer = character.AddComponent<CharacterCustomizer>();
        foreach (var (category, count) in new[] { ("Body", 3), ("Hair", 4), ("Cloth", 3), ("Bag", 2) })
            customizer.allCategories.Find(c => c.categoryName == category).items =
                Enumerable.Range(0, count).Select(i => Obj(category + "_" + i, character.transform, Vector3.up)).ToList();
        var charm = Obj("Charm", character.transform, new Vector3(0.3f, 0.9f, -0.2f));
        charm.transform.localEulerAngles = new Vector3(-85f, 0f, 0f);
        charm.AddComponent<CharmSwinger>();
        Obj("CharmWeight", charm.transform, Vector3.forward * 0.1f).AddComponent<CharmFollower>();
        var whip = Obj("Whip", character.transform, new Vector3(0f, 1.6f, -0.2f), typeof(MeshRenderer));
        whip.AddComponent<MeshFilter>().mesh = Strip(5);
        whip.AddComponent<MeshWhipEffect>();
        var nameCanvas = Obj("NameCanvas", character.transform, new Vector3(0f, 2.3f, 0f), typeof(RectTransform), typeof(LookAtCamera));
        customizer.nameDisplay = Obj("NameLabel", nameCanvas.transform, Vector3.zero, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

        var dragMover = camera.AddComponent<CharacterDragMover>();
        dragMover.character = character.transform;
        var plane = Obj("LobbyPlane", null, new Vector3(-12f, 129f, -20f), typeof(BoxCollider));
        plane.GetComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
        plane.SetActive(false);

        var canvas = Obj("Canvas", null, Vector3.zero, typeof(RectTransform), typeof(MaterialOverrider));
        var menu = Obj("MenuManager", null, Vector3.zero).AddComponent<mainMenuManager>();
        menu.dragMover = dragMover;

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
            UnityEventTools.AddStringPersistentListener(Button(category + "Prev", row, null).onClick, customizer.PrevItem, category);
            UnityEventTools.AddStringPersistentListener(Button(category + "Next", row, null).onClick, customizer.NextItem, category);
        }
        customizer.nameInput = Ui<TMP_InputField>("NameInput", menu.customPanel, null);
        Button("Save", menu.customPanel, null, customizer.SaveCustomization);
        Button("CustomBack", menu.customPanel, null, menu.GetMainButton);

        menu.settingsPanel = Panel("SettingsPanel", canvas, out menu.settingsButtonList);
        var settings = menu.settingsPanel.AddComponent<SettingsMenu>();
        settings.qualityDropdown = Ui<TMP_Dropdown>("Quality", menu.settingsPanel, menu.settingsButtonList);
        settings.resolutionDropdown = Ui<TMP_Dropdown>("Resolution", menu.settingsPanel, menu.settingsButtonList);
        settings.msaDropdown = Ui<TMP_Dropdown>("AntiAliasing", menu.settingsPanel, menu.settingsButtonList);
        settings.inputMethodDropdown = Ui<TMP_Dropdown>("InputMethod", menu.settingsPanel, menu.settingsButtonList);
        settings.sensivitySlider = Ui<Slider>("Sensitivity", menu.settingsPanel, menu.settingsButtonList);
        settings.volumeSlider = Ui<Slider>("Volume", menu.settingsPanel, menu.settingsButtonList);
        settings.fullscreenToggle = Ui<Toggle>("Fullscreen", menu.settingsPanel, menu.settingsButtonList);
        Button("Apply", menu.settingsPanel, menu.settingsButtonList, settings.ApplySettings);
        Button("SettingsBack", menu.settingsPanel, null, menu.GetMainButton);

        var net = Obj("NetworkManager", null, Vector3.zero).AddComponent<MyNetworkManager>();
        var spawnPoints = Obj("LobbySpawnPoints", null, new Vector3(-12f, 130f, -20f));
        for (int i = 0; i < 4; i++) Obj("LobbySpawnPoint" + (i + 1), spawnPoints.transform, new Vector3(2f * i - 3f, 0f, 0f));
        net.lobbySpawnTransforms = spawnPoints.GetComponentsInChildren<Transform>().ToList();
        var roomHelper = Obj("RoomHelper", null, Vector3.zero).AddComponent<NetworkRoomManagerHelper>();

        menu.onlinePanel = Panel("OnlinePanel", canvas, out menu.onlineButtonList);
        var hud = Obj("NetworkHUD", null, Vector3.zero).AddComponent<SimpleNetworkHUD>();
        hud.ipInputField = Ui<TMP_InputField>("IPField", menu.onlinePanel, menu.onlineButtonList);
        hud.hostButton = Button("Host", menu.onlinePanel, menu.onlineButtonList);
        hud.joinButton = Button("Join", menu.onlinePanel, menu.onlineButtonList);
        Button("Lobby", menu.onlinePanel, menu.onlineButtonList, menu.CloseOnlineMenu, menu.GetLobbyButton);
        Button("OnlineBack", menu.onlinePanel, null, menu.GetMainButton);
        hud.connectedComponents = new List<GameObject>();
        hud.canvasGroup = Obj("LobbyOverlay", canvas.transform, Vector3.zero, typeof(RectTransform), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        hud.canvasGroup.alpha = 0f;
        hud.plane = plane;
        hud.cam = camera.transform;
        hud.dragMover = dragMover;
        hud.direction = direction.transform;

        menu.lobbyPanel = Panel("LobbyPanel", canvas, out menu.lobbyButtonList);
        Button("Start", menu.lobbyPanel, menu.lobbyButtonList, net.StartGame);
        Button("Leave", menu.lobbyPanel, menu.lobbyButtonList, roomHelper.LeaveRoom);
        Button("LobbyBack", menu.lobbyPanel, null, menu.GetMainButton);
    }

    static void Floor()
    {
        Obj("Floor", null, new Vector3(0f, -0.5f, 0f), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
    }

    /// <summary>Build index 1: the match.</summary>
    public static void Design()
    {
        Floor();
    }

    /// <summary>Build index 2: the lobby.</summary>
    public static void Lobby()
    {
        Floor();
    }
}
