/*
 * Turns the path follower on at start, but only on the server instance.
 */
using Mirror;
using PathCreation.Examples;
using UnityEngine;

public class EnableOnServer : NetworkBehaviour
{
    public PathFollower targetObject;

    private void Start()
    {
        if (isServer)
        {
            targetObject.enabled = true;
        }
    }
}
