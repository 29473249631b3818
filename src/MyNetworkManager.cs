/*
 * A Mirror network manager that gives each joining client a spawn slot and swaps the player prefab
 * between the lobby and game scenes. Awake sets the lobby prefab and builds slots from the
 * inspector list. OnServerSceneChanged rebuilds the slots from the children of a named scene
 * object. OnServerAddPlayer puts the new player at the first unoccupied slot and records its
 * connection there. OnServerDisconnect clears that record. StartGame moves the server to the
 * Design scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using UnityEngine.SceneManagement;

public class MyNetworkManager : NetworkManager
{
    [Header("Prefabs")]
    public GameObject lobbyPlayerPrefab;
    public GameObject gamePlayerPrefab;

    [Header("Spawn Points (Lobby için)")]
    public List<Transform> lobbySpawnTransforms = new List<Transform>();

    private List<SpawnSlot> spawnSlots = new List<SpawnSlot>();

    [System.Serializable]
    public class SpawnSlot
    {
        public Transform point;
        public NetworkConnectionToClient occupiedBy;
    }

    public override void Awake()
    {
        base.Awake();

        // OnServerAddPlayer instantiates whatever playerPrefab holds, so the lobby prefab is used
        // until a scene change replaces it.
        playerPrefab = lobbyPlayerPrefab;

        // Lobby'de başlangıçta lobbySpawnTransforms kullan
        InitializeSpawnSlots(lobbySpawnTransforms);
    }

    void InitializeSpawnSlots(List<Transform> spawnPoints)
    {
        // Clearing drops every occupancy record, so after a rebuild every slot counts as free,
        // even for clients still connected.
        spawnSlots.Clear();

        int instantiateCounter = 0;

        for (int i = 0; i < spawnPoints.Count; i++)
        {
            Transform t = spawnPoints[i];

            // Null entries are skipped, and the counter counts only slots added. A list of 4 with
            // one null logs 3.
            if (t != null)
            {
                spawnSlots.Add(new SpawnSlot
                {
                    point = t,
                    occupiedBy = null
                });
                instantiateCounter++;
            }
        }

        Debug.Log($"[{SceneManager.GetActiveScene().name}] Spawn noktaları yüklendi: {instantiateCounter} adet.");
    }

    public override void OnServerAddPlayer(NetworkConnectionToClient conn)
    {
        Debug.Log("[OnServerAddPlayer] Aktif sahne: " + SceneManager.GetActiveScene().name);

        SpawnSlot freeSlot = GetFirstFreeSlot();

        // When every slot is taken, the connection gets no player object. With 4 slots, a fifth
        // client is only logged.
        if (freeSlot == null || freeSlot.point == null)
        {
            Debug.LogWarning("Spawn slotu bulunamadı veya geçersiz. Sahne geçişi sırasında olabilir.");
            return;
        }

        GameObject go = Instantiate(playerPrefab, freeSlot.point.position, freeSlot.point.rotation);
        NetworkServer.AddPlayerForConnection(conn, go);

        // The slot is marked only after the player has spawned, and it is matched later by
        // connection reference in FreeSlot.
        freeSlot.occupiedBy = conn;
    }

    public override void OnServerDisconnect(NetworkConnectionToClient conn)
    {
        base.OnServerDisconnect(conn);
        FreeSlot(conn);
    }

    private SpawnSlot GetFirstFreeSlot()
    {
        // Slots are scanned in list order. If slots 0 and 1 are filled and slot 0 is freed, the
        // next client gets slot 0.
        foreach (var slot in spawnSlots)
        {
            if (slot.occupiedBy == null)
            {
                return slot;
            }
        }
        return null;
    }

    private void FreeSlot(NetworkConnectionToClient conn)
    {
        foreach (var slot in spawnSlots)
        {
            if (slot.occupiedBy == conn)
            {
                slot.occupiedBy = null;
                Debug.Log("Slot boşaltıldı: " + slot.point.name);
                // The search stops at the first slot held by this connection.
                break;
            }
        }
    }

    public void StartGame() // Sadece host çağırabilir
    {
        // On a client with no active server, the call does nothing.
        if (NetworkServer.active)
        {
            Debug.Log("Oyun başlatılıyor... Design sahnesine geçiliyor.");
            ServerChangeScene("Design");
        }
    }

    public override void OnServerSceneChanged(string sceneName)
    {
        Debug.Log("Sahne değişti: " + sceneName);

        // Scene names must match exactly. Any other scene leaves the prefab and slots unchanged.
        if (sceneName == "Lobby")
        {
            playerPrefab = lobbyPlayerPrefab;

            GameObject lobbyParent = GameObject.Find("LobbySpawnPoints");
            if (lobbyParent != null)
            {
                List<Transform> lobbySpawnPoints = new List<Transform>(lobbyParent.GetComponentsInChildren<Transform>());
                // GetComponentsInChildren includes the parent's own transform, so it is removed
                // here. Deeper descendants still become slots.
                lobbySpawnPoints.Remove(lobbyParent.transform);
                InitializeSpawnSlots(lobbySpawnPoints);
            }
            else
            {
                Debug.LogWarning("LobbySpawnPoints objesi sahnede bulunamadı.");
            }
        }
        else if (sceneName == "Design")
        {
            playerPrefab = gamePlayerPrefab;

            GameObject designParent = GameObject.Find("DesignSpawnPoints");
            if (designParent != null)
            {
                List<Transform> designSpawnPoints = new List<Transform>(designParent.GetComponentsInChildren<Transform>());
                designSpawnPoints.Remove(designParent.transform);
                InitializeSpawnSlots(designSpawnPoints);
            }
            else
            {
                Debug.LogWarning("DesignSpawnPoints objesi sahnede bulunamadı.");
            }
        }
    }
}
