/*
 * Carries players on an animated platform by parenting their transforms to it. Trigger enter and
 * stay parent the player, and exit unparents it, either directly on the server or through commands
 * sent by clients. The server changes the hierarchy, stores the last parented player in a synced
 * field whose hook reparents on clients, and sends RPCs so clients apply the same change. The
 * Animator is enabled only where the client is also the server.
 */
using UnityEngine;
using Mirror;

public class MovingPlatform : NetworkBehaviour
{
    public Animator animator;

    [SyncVar(hook = nameof(OnParentChanged))]
    private NetworkIdentity parentIdentity;

    public override void OnStartClient()
    {
        base.OnStartClient();
        // Only the host enables the Animator, so the animation runs there.
        if (isServer)
        {
            animator = GetComponent<Animator>();
            animator.enabled = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            NetworkIdentity playerIdentity = other.GetComponent<NetworkIdentity>();
            if (playerIdentity != null)
            {
                if (isServer)
                {
                    SetParent(playerIdentity);
                }
                else
                {
                    CmdRequestSetParent(playerIdentity);
                }
            }
        }
    }

    /// <summary>
    /// Runs every physics step while a player stays inside, so on the server the player is parented
    /// again even if it was unparented while still inside.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            NetworkIdentity playerIdentity = other.GetComponent<NetworkIdentity>();
            if (playerIdentity != null && isServer)
            {
                SetParent(playerIdentity);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            NetworkIdentity playerIdentity = other.GetComponent<NetworkIdentity>();
            if (playerIdentity != null)
            {
                if (isServer)
                {
                    RemoveParent(playerIdentity);
                }
                else
                {
                    CmdRequestRemoveParent(playerIdentity);
                }
            }
        }
    }

    /// <summary>
    /// SetParent already sends RpcSetParent, so clients get that RPC twice per request; the second
    /// one sets the same parent again.
    /// </summary>
    [Command(requiresAuthority = false)]
    void CmdRequestSetParent(NetworkIdentity playerIdentity)
    {
        SetParent(playerIdentity);
        RpcSetParent(playerIdentity);
    }

    [Command(requiresAuthority = false)]
    void CmdRequestRemoveParent(NetworkIdentity playerIdentity)
    {
        RemoveParent(playerIdentity);
        RpcRemoveParent(playerIdentity);
    }

    [Server]
    void SetParent(NetworkIdentity playerIdentity)
    {
        playerIdentity.transform.SetParent(this.transform);
        parentIdentity = playerIdentity;
        RpcSetParent(playerIdentity);
    }

    [ClientRpc]
    void RpcSetParent(NetworkIdentity playerIdentity)
    {
        if (playerIdentity != null)
        {
            playerIdentity.transform.SetParent(this.transform);
        }
    }

    [Server]
    void RemoveParent(NetworkIdentity playerIdentity)
    {
        playerIdentity.transform.SetParent(null);
        // Cleared only if it still holds this player, so one player leaving does not clear the
        // record of another.
        if (parentIdentity == playerIdentity) parentIdentity = null;
        RpcRemoveParent(playerIdentity);
    }

    [ClientRpc]
    void RpcRemoveParent(NetworkIdentity playerIdentity)
    {
        if (playerIdentity != null)
        {
            playerIdentity.transform.SetParent(null);
        }
    }

    /// <summary>
    /// Runs on clients when parentIdentity changes: a new player is parented to the platform, and
    /// when the field is cleared the previous player is unparented.
    /// </summary>
    void OnParentChanged(NetworkIdentity oldParent, NetworkIdentity newParent)
    {
        if (newParent != null)
        {
            newParent.transform.SetParent(this.transform);
        }
        else if (oldParent != null)
        {
            oldParent.transform.SetParent(null);
        }
    }
}
