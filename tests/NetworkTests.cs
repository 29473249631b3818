/*
 * Runs the networked lobby and match flow end to end through the Play helpers. Each test starts a
 * fresh run, usually hosting from the menu, and feeds lines of input. It then checks objects found
 * by name, the active scene, and Mirror's NetworkServer and NetworkClient state. The tests share
 * static state such as NetworkManager.singleton, Camera.main and PlayerPrefs, so they rely on the
 * assembly-wide CollectionBehavior that turns off test parallelization.
 */
using System.Linq;
using Mirror;
using PathCreation.Examples;
using SickscoreGames.HUDNavigationSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class NetworkTests
{
    [Fact]
    public void HostShowsTheLobbyAndSpawnsTheLobbyPlayerAtTheFirstSlot()
    {
        // After hosting, the host's own lobby player is the only one, so it takes spawn point 1
        // and is the local player.
        Host();
        Assert.True(NetworkServer.active && NetworkClient.isConnected);
        Assert.True(Find("LobbyPlane").activeSelf);
        // The drag camera mover stays disabled while the lobby is shown.
        Assert.False(Get<CharacterDragMover>("Main Camera").enabled);
        Assert.Equal(1f, Get<CanvasGroup>("LobbyOverlay").alpha);
        var player = Find("LobbyPlayer(Clone)");
        Near(Find("LobbySpawnPoint1").transform.position, player.transform.position);
        Assert.True(player.GetComponent<NetworkCharacterCustomizer>().isLocalPlayer);

        Input("50");
        var camera = Find("Main Camera").transform;
        // After more input the camera settles on a fixed pose; the angle check uses a wider
        // tolerance (0.05) than the 0.01 default.
        Near(new Vector3(-12.242422f, 132.07077f, -9.601494f), camera.position);
        Near(new Vector3(356.59537f, 176.73701f, 0f), camera.eulerAngles, 0.05f);
    }

    [Fact]
    public void JoinWithABlankAddressTakesTheNextSlot()
    {
        Host();
        // A Join with nothing typed in the address field connects to "localhost", and the joined
        // player goes to spawn point 2.
        Input("Join", "5");
        Assert.Equal("localhost", NetworkManager.singleton.networkAddress);
        var joined = All("LobbyPlayer(Clone)")[1];
        Near(Find("LobbySpawnPoint2").transform.position, joined.transform.position);
        Assert.False(joined.GetComponent<NetworkCharacterCustomizer>().isLocalPlayer);
    }

    [Fact]
    public void JoinWarnsWhenSlotsAreFullAndStaysUnconnectedWithoutAHostThere()
    {
        Host();
        // The host plus three joins fill the four lobby slots, so the fifth join prints the
        // warning and the count stays at 4.
        Input("Join", "Join", "Join", "1");
        Assert.Contains("Spawn slotu bulunamadı", Output(() => Input("Join", "1")));
        Assert.Equal(4, All("LobbyPlayer(Clone)").Length);

        Start();
        Assert.Contains("not connected", Output(() => Input("50", "Online", "80", "IPField=127.0.0.1", "Join", "1")));
        Assert.Empty(All("LobbyPlayer(Clone)"));
        Assert.False(NetworkClient.isConnected);
    }

    [Fact]
    public void StartTakesEveryPlayerToADesignSpawnPoint()
    {
        Host();
        // Host, one join, then Lobby and Start load "Design", where the lobby players are replaced
        // by game players at the matching Design spawn points.
        Input("Join", "Lobby", "80", "Start", "5");
        Assert.Equal("Design", SceneManager.GetActiveScene().name);
        Assert.Empty(All("LobbyPlayer(Clone)"));
        var players = All("GamePlayer(Clone)");
        Near(Find("DesignSpawnPoint1").transform.position, players[0].transform.position);
        Near(Find("DesignSpawnPoint2").transform.position, players[1].transform.position);
    }

    [Fact]
    public void StartNeedsAHostAndEachSceneUsesItsOwnSpawnParent()
    {
        // Without a host, Start in the lobby menu leaves the "StartGame" scene active.
        Start();
        Input("50", "Online", "80", "Lobby", "80", "Start", "5");
        Assert.Equal("StartGame", SceneManager.GetActiveScene().name);

        Host();
        // Calling OnServerSceneChanged("Design") by hand while the lobby scene is loaded prints
        // the message, because that scene only has the lobby's spawn parent.
        Assert.Contains("DesignSpawnPoints objesi sahnede bulunamadı", Output(() => NetworkManager.singleton.OnServerSceneChanged("Design")));

        // Changing back to "Lobby" respawns the host's player at slot 1.
        NetworkManager.singleton.ServerChangeScene("Lobby");
        Input("1");
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Near(Find("LobbySpawnPoint1").transform.position, Find("LobbyPlayer(Clone)").transform.position);
    }

    [Fact]
    public void ADisconnectFreesTheSlotAndLeaveStopsTheHost()
    {
        Host();
        Input("Join", "Join", "1");
        var second = All("LobbyPlayer(Clone)")[1];
        // Disconnecting the second connection on the server side destroys its lobby player;
        // Assert.False(second) uses Unity's bool conversion, which is false for destroyed objects.
        second.GetComponent<NetworkIdentity>().connectionToClient.Disconnect();
        Input("1", "Join", "1");
        Assert.False(second);
        // The next join reuses the freed slot 2 instead of going to slot 3.
        Near(Find("LobbySpawnPoint2").transform.position, All("LobbyPlayer(Clone)").Last().transform.position);

        // Leave stops both server and client and returns to "StartGame" with no lobby players
        // left.
        Input("Lobby", "80", "Leave", "1");
        Assert.False(NetworkServer.active || NetworkClient.isConnected);
        Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
        Assert.Empty(All("LobbyPlayer(Clone)"));
    }

    [Fact]
    public void ThePlayerShowsItsSavedLooksAndName()
    {
        Start();
        // The prefs are set after Start(), because Start() deletes all PlayerPrefs; Char_Hair = 2
        // shows only the third Hair item (index 2).
        PlayerPrefs.SetInt("Char_Hair", 2);
        PlayerPrefs.SetString("Char_Name", "Ann");
        Input("50", "Online", "80", "Host", "1");
        var looks = Find("LobbyPlayer(Clone)").GetComponent<NetworkCharacterCustomizer>();
        Assert.Equal(new[] { false, false, true, false }, looks.allCategories.Find(c => c.categoryName == "Hair").items.Select(i => i.activeSelf));
        Assert.Equal("Ann", looks.nameText.text);
    }

    [Fact]
    public void ReadyTurnsOnTheLocalPlayerAlone()
    {
        Host();
        Input("Join", "Lobby", "80", "Start", "5");
        var players = All("GamePlayer(Clone)").Select(p => p.GetComponent<GameManager>()).ToArray();
        // Before Ready, every game player is kinematic, its GameManager is disabled and mixComps
        // is hidden.
        Assert.All(players, p => Assert.True(p.playerRigidbody.isKinematic && !p.enabled && !p.mixComps.activeSelf));

        Input("Ready", "2");
        // The second player is readied by calling ReadyForStart directly, so both players' local
        // and remote setups can be compared.
        players[1].GetComponent<OnlineReadyLocalPlayer>().ReadyForStart();
        Input("2");
        var local = players[0];
        // The local player gets all its controls, takes the main camera, and parents the gun to
        // rigFollowPos. Its own outlines, name label and nav marker are hidden, and it becomes the
        // HUD's PlayerController.
        Assert.True(local.mixComps.activeSelf && local.fpc.enabled && local.grapplingHook.enabled && local.inputManager.enabled && local.wasd.enabled);
        Assert.Equal(Camera.main.transform, local.playerCam);
        Assert.Equal(local.rigFollowPos, local.gun.parent);
        Assert.True(local.outlines.All(o => !o.enabled) && !local.playerNameUi.gameObject.activeSelf && !local.navPlayer.enabled);
        Assert.Equal(local.transform, Object.FindAnyObjectByType<HUDNavigationSystem>().PlayerController);
        var other = players[1];
        // The other player only has its GameManager enabled and keeps its name label visible.
        Assert.True(other.enabled && !other.mixComps.activeSelf && !other.fpc.enabled && other.playerNameUi.gameObject.activeSelf);
    }

    [Fact]
    public void ZTogglesSlide()
    {
        Host(match: true);
        var fpc = Player.GetComponent<FirstPersonController>();
        // Each Z press flips isSlide.
        Input("Z", "1");
        Assert.True(fpc.isSlide);
        Input("Z", "1");
        Assert.False(fpc.isSlide);
    }

    [Fact]
    public void TheHookSpikeDropsItsStartPointFloatsAndIsDestroyedByTheServer()
    {
        Host(match: true);
        var prefab = Player.GetComponent<GrapplingHook>().spawnPrefab;
        // The spike is spawned 3 units up at z = 5; its first child, the start point, drops to
        // about y = 0.5 and is then moved by WindFloat until the server destroys the spike.
        var spike = Object.Instantiate(prefab, new Vector3(0f, 3f, 5f), Quaternion.identity);
        NetworkServer.Spawn(spike);
        Input("1");
        var start = spike.transform.GetChild(0);
        Near(new Vector3(0f, 0.5f, 5f), start.position, 0.3f);
        Assert.True(start.GetComponent<WindFloat>().enabled);
        var at = start.position;
        Input("100");
        Assert.NotEqual(at, start.position);
        Input("150");
        Assert.False(spike);
    }

    [Fact]
    public void ThePathFollowerRunsOnTheServerOnly()
    {
        Host(match: true);
        Assert.True(Get<PathFollower>("PathFollower").enabled);
        Start();
        // In a fresh run that was not hosted, the PathFollower stays disabled.
        Input("50", "Play", "5");
        Assert.False(Get<PathFollower>("PathFollower").enabled);
    }
}
