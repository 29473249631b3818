/*
 * Networked spike setup: on start it lowers the start point by 2.5 units and enables its wind
 * sway, and the server removes the object after destroyTime seconds, first sending an RPC so
 * clients destroy their copy.
 */
using UnityEngine;
using Mirror;

public class HookSpikeDestroy : NetworkBehaviour
{
    public Transform startpoint;
    public float destroyTime = 5f;
    public WindFloat windFloat;

    void Start()
    {
        Vector3 newPosition = startpoint.transform.position + new Vector3(0f, -2.5f, 0f);
        startpoint.transform.position = newPosition;
        startpoint.transform.position = newPosition;
        windFloat.enabled = true;

        if (isServer)
        {
            Invoke("DestroyOnServer", destroyTime);
        }
    }

    [Server]
    void DestroyOnServer()
    {
        RpcDestroyOnClients();
        NetworkServer.Destroy(gameObject);
    }

    [ClientRpc]
    void RpcDestroyOnClients()
    {
        // The host already removes it through NetworkServer.Destroy, so only pure clients destroy
        // locally.
        if (!isServer)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
