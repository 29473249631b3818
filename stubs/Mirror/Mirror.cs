// Stand-in for Mirror networking, in this one process and without a weaver: a host, clients joining it here, spawning, and SyncVar hooks once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mirror
{
    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { public string hook; }
    /// <summary>
    /// These attributes only mark methods here: a Command, ClientRpc or Server method runs as a
    /// plain call on the object it is called on, while in Mirror the weaver sends Commands to the
    /// server and ClientRpcs to clients, and makes Server methods return with a warning when called
    /// off the server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { public bool requiresAuthority = true; }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ServerAttribute : Attribute { }

    public class NetworkIdentity : MonoBehaviour
    {
        public uint netId { get; internal set; }
        public NetworkConnectionToClient connectionToClient { get; internal set; }
    }

    /// <summary>Commands and ClientRpcs are plain calls here; every spawned object is on the server and on this process's client alike.</summary>
    public class NetworkBehaviour : MonoBehaviour
    {
        bool spawned => netIdentity != null && netIdentity.netId != 0;
        public bool isServer => NetworkServer.active && spawned;
        public bool isClient => NetworkClient.isConnected && spawned;
        public bool isLocalPlayer => spawned && netIdentity == NetworkClient.localPlayer;
        public NetworkIdentity netIdentity => GetComponentInParent<NetworkIdentity>();
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
    }

    public class NetworkConnectionToClient
    {
        internal NetworkIdentity identity;

        public void Disconnect()
        {
            if (!NetworkServer.connections.Remove(this)) return;
            if (this == NetworkServer.localConnection)
            {
                NetworkServer.localConnection = null;
                NetworkClient.isConnected = false;
            }
            NetworkManager.singleton.OnServerDisconnect(this);
        }
    }

    public static class NetworkServer
    {
        class SyncVar { public NetworkBehaviour owner; public FieldInfo field; public string hook; public object last; }

        public static bool active { get; internal set; }
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
        internal static readonly List<NetworkConnectionToClient> connections = new List<NetworkConnectionToClient>();
        internal static NetworkConnectionToClient localConnection;
        static readonly List<SyncVar> syncVars = new List<SyncVar>();
        static uint lastId;

        static NetworkServer()
        {
            Engine.frameEnd += Sync;
            Engine.reset += Reset;
        }

        public static void Spawn(GameObject obj)
        {
            var identity = obj.GetComponent<NetworkIdentity>();
            // An inactive server or a missing NetworkIdentity makes this return silently, where
            // Mirror logs an error.
            if (!active || identity == null || identity.netId != 0) return;
            identity.netId = ++lastId;
            spawned[identity.netId] = identity;
            foreach (var b in obj.GetComponentsInChildren<NetworkBehaviour>(true))
            {
                for (var t = b.GetType(); t != typeof(NetworkBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetCustomAttribute<SyncVarAttribute>() is SyncVarAttribute a)
                            syncVars.Add(new SyncVar { owner = b, field = f, hook = a.hook, last = f.GetValue(b) });
                b.OnStartClient();
            }
        }

        public static void Destroy(GameObject obj)
        {
            var identity = obj.GetComponent<NetworkIdentity>();
            if (identity != null) spawned.Remove(identity.netId);
            UnityEngine.Object.Destroy(obj);
        }

        /// <summary>
        /// This always returns true, while Mirror returns false when the connection already has a
        /// player.
        /// </summary>
        public static bool AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player)
        {
            conn.identity = player.GetComponent<NetworkIdentity>();
            conn.identity.connectionToClient = conn;
            if (conn == localConnection) NetworkClient.localPlayer = conn.identity;
            Spawn(player);
            if (conn == localConnection)
                foreach (var b in player.GetComponentsInChildren<NetworkBehaviour>(true)) b.OnStartLocalPlayer();
            return true;
        }

        /// <summary>Spawns the loaded scene's identities, after dropping those that went with the last scene.</summary>
        internal static void SpawnObjects()
        {
            foreach (var pair in spawned.Where(p => p.Value == null).ToArray()) spawned.Remove(pair.Key);
            foreach (var identity in UnityEngine.Object.FindObjectsByType<NetworkIdentity>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
                Spawn(identity.gameObject);
        }

        /// <summary>After LateUpdate: each changed SyncVar of a spawned behaviour calls its hook with the old and new value.</summary>
        static void Sync()
        {
            syncVars.RemoveAll(s => s.owner == null);
            foreach (var s in syncVars.ToArray())
            {
                var value = s.field.GetValue(s.owner);
                // Hooks fire only here at frame end, comparing with Equals, so several changes
                // within one frame give a single call with the first old and last new value,
                // whereas a Mirror host calls the hook as the SyncVar setter assigns.
                if (Equals(value, s.last)) continue;
                var old = s.last;
                s.last = value;
                if (s.hook != null) Engine.Call(s.owner, s.hook, old, value);
            }
        }

        internal static void Stop()
        {
            foreach (var conn in connections.ToArray()) conn.Disconnect();
            active = NetworkClient.isConnected = false;
            spawned.Clear();
            syncVars.Clear();
        }

        static void Reset()
        {
            connections.Clear();
            localConnection = null;
            Stop();
            NetworkManager.singleton = null;
            lastId = 0;
        }
    }

    public static class NetworkClient
    {
        public static bool isConnected { get; internal set; }
        internal static NetworkIdentity localPlayer;
        public static Dictionary<uint, NetworkIdentity> spawned => NetworkServer.spawned;
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public GameObject playerPrefab;

        /// <summary>
        /// A second manager here replaces the singleton, whereas Mirror destroys the newer
        /// duplicate.
        /// </summary>
        public virtual void Awake()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>The server with this process's client: the scene's identities spawn, then the local player.</summary>
        public void StartHost()
        {
            NetworkServer.active = true;
            NetworkServer.SpawnObjects();
            NetworkClient.isConnected = true;
            NetworkServer.localConnection = new NetworkConnectionToClient();
            NetworkServer.connections.Add(NetworkServer.localConnection);
            OnServerAddPlayer(NetworkServer.localConnection);
        }

        /// <summary>Joins a host that runs in this process at localhost or 127.0.0.1 as a new connection.</summary>
        public void StartClient()
        {
            if (NetworkServer.active && (networkAddress == "localhost" || networkAddress == "127.0.0.1"))
            {
                var conn = new NetworkConnectionToClient();
                NetworkServer.connections.Add(conn);
                OnServerAddPlayer(conn);
            }
            else Debug.LogWarning("No server answers at " + networkAddress + "; the client is not connected.");
        }

        public void StopHost() => NetworkServer.Stop();
        public void StopClient() => NetworkServer.localConnection?.Disconnect();

        public void ServerChangeScene(string newSceneName)
        {
            SceneManager.LoadScene(newSceneName);
            NetworkServer.SpawnObjects();
            OnServerSceneChanged(newSceneName);
            foreach (var conn in NetworkServer.connections.ToArray()) OnServerAddPlayer(conn);
        }

        /// <summary>
        /// This is empty here, while Mirror's default instantiates playerPrefab and passes it to
        /// AddPlayerForConnection.
        /// </summary>
        public virtual void OnServerAddPlayer(NetworkConnectionToClient conn) { }

        /// <summary>Destroys the connection's player.</summary>
        public virtual void OnServerDisconnect(NetworkConnectionToClient conn)
        {
            if (conn.identity != null) NetworkServer.Destroy(conn.identity.gameObject);
            conn.identity = null;
        }

        public virtual void OnServerSceneChanged(string sceneName) { }
    }
}
