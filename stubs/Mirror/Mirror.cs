// Stand-in for Mirror networking: the types, attributes and calls that the game's scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { public bool requiresAuthority = true; }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ServerAttribute : Attribute { }

    public class NetworkIdentity : MonoBehaviour
    {
        public uint netId { get; internal set; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => false;
        public bool isClient => false;
        public bool isLocalPlayer => false;
        public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
    }

    public class NetworkConnectionToClient
    {
        public void Disconnect() { }
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
        public static void Spawn(GameObject obj) { }
        public static void Destroy(GameObject obj) => UnityEngine.Object.Destroy(obj);
        public static bool AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player) => false;
    }

    public static class NetworkClient
    {
        public static bool isConnected { get; internal set; }
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public GameObject playerPrefab;

        public virtual void Awake()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public void StartHost() { }
        public void StartClient() { }
        public void StopHost() { }
        public void StopClient() { }
        public void ServerChangeScene(string newSceneName) { }
        public virtual void OnServerAddPlayer(NetworkConnectionToClient conn) { }
        public virtual void OnServerDisconnect(NetworkConnectionToClient conn) { }
        public virtual void OnServerSceneChanged(string sceneName) { }
    }
}
