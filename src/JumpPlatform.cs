/*
 * Launches players when something tagged Player enters the platform's trigger. A touch seen on the
 * server pushes directly, and one seen on a client sends a command so the server pushes instead.
 * The server sets the velocity of every Player-tagged object in the scene to the chosen direction
 * times jumpForce and sends it to clients by RPC. For each player not already sliding, it also
 * starts a two-second coroutine that lengthens the chain sphere's rope, then shortens it and ends
 * the slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class JumpPlatform : NetworkBehaviour
{
    
    public ChainSphere chainSphere;
    public float jumpForce = 10f;
    /// <summary>
    /// Rigidbodies of players inside the trigger; entry skips duplicates and exit removes them.
    /// </summary>
    private List<Rigidbody> playersInTrigger = new List<Rigidbody>();
    /// <summary>
    /// Rigidbody on the platform itself, read by Auto mode; may be null, which makes Auto fall back
    /// to forward.
    /// </summary>
    private Rigidbody vehicleRigidbody;

    public enum PushDirection
    {
        Forward,      
        Backward,     
        Left,         
        Right,        
        Up,           
        Down,        
        Auto          
    }

    public PushDirection pushDirection = PushDirection.Auto;

    void Start()
    {
        vehicleRigidbody = GetComponent<Rigidbody>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Rigidbody rb = other.GetComponent<Rigidbody>();
            if (rb != null && !playersInTrigger.Contains(rb))
            {
                playersInTrigger.Add(rb);
            }

            if (isServer)
            {
                ApplyForceToAllPlayers();
            }
            else
            {
                // requiresAuthority = false lets any client call this, so a touch detected on a
                // client still reaches the server.
                CmdApplyForce();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Rigidbody rb = other.GetComponent<Rigidbody>();
            if (rb != null && playersInTrigger.Contains(rb))
            {
                playersInTrigger.Remove(rb);
            }
        }
    }

    [Command(requiresAuthority = false)]
    void CmdApplyForce()
    {
        ApplyForceToAllPlayers();
    }

    [Server]
    void ApplyForceToAllPlayers()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            GameManager GM = player.GetComponent<GameManager>();
            PlayerSpeedControl PSC = player.transform.GetChild(0).GetComponent<PlayerSpeedControl>();
            // Only players not already sliding start the rope coroutine, so repeated touches
            // during a slide do not stack coroutines.
            if(GM != null && GM.fpc != null && GM.fpc.isSlide == false)
            {
                GM.fpc.SetIsSlideTrue();
                StartCoroutine(ChangeRopeLength(GM.fpc, PSC));
            }
             
            Rigidbody rb = player.GetComponent<Rigidbody>();
            if (rb != null)
            {
                Vector3 direction = GetPushDirection();
                Vector3 pushForce = direction * jumpForce;
                
                // Velocity is replaced rather than added to, so each launch has the same speed
                // whatever the prior motion; Up with jumpForce 10 gives (0, 10, 0).
                rb.linearVelocity = pushForce;
                
                // Sends the same velocity so each client sets it on its own copy of the player's
                // Rigidbody.
                RpcApplyForce(player, pushForce);
            }
        }
    }

    [ClientRpc]
    void RpcApplyForce(GameObject player, Vector3 forceDirection)
    {
        Rigidbody rb = player.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.linearVelocity = forceDirection;
        }
    }

    /// <summary>
    /// Rope length changes and the first slide reset run only on the server; the two-second wait is
    /// how long the 1000-length rope lasts. The final check clears a slide that is still set.
    /// </summary>
    IEnumerator ChangeRopeLength(FirstPersonController fpc, PlayerSpeedControl psc)
    {
        if(chainSphere != null)
        {
            if (isServer)
            {
                chainSphere.SetRopeLength(1000f);
            }
            yield return new WaitForSeconds(2f);
            if (isServer)
            {
                chainSphere.SetRopeLength(10f);
                fpc.SetIsSlideFalse();
            }
            if (fpc != null && fpc.isSlide)
            {
                fpc.SetIsSlideFalse();
            }
        }
    }

    /// <summary>
    /// Forward, Backward, Left and Right follow the platform's rotation, while Up and Down are
    /// world axes.
    /// </summary>
    private Vector3 GetPushDirection()
    {
        switch (pushDirection)
        {
            case PushDirection.Forward:
                return transform.forward;
            case PushDirection.Backward:
                return -transform.forward;
            case PushDirection.Left:
                return -transform.right;
            case PushDirection.Right:
                return transform.right;
            case PushDirection.Up:
                return Vector3.up;
            case PushDirection.Down:
                return Vector3.down;
            case PushDirection.Auto:
                return GetVehicleMovementDirection();
            default:
                return transform.forward;
        }
    }

    /// <summary>
    /// Horizontal direction of the platform's own movement: y is dropped so the push stays level,
    /// and below 0.1 speed it falls back to forward. Velocity (3, 5, 4) becomes (3, 0, 4), then
    /// (0.6, 0, 0.8).
    /// </summary>
    private Vector3 GetVehicleMovementDirection()
    {
        if (vehicleRigidbody == null)
            return transform.forward;

        Vector3 velocity = vehicleRigidbody.linearVelocity;
        velocity.y = 0;
        
        if (velocity.magnitude < 0.1f)
            return transform.forward; 

        return velocity.normalized;
    }
}
