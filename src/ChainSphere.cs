/*
 * A trigger zone that ties together the first two different "Player"-tagged objects that enter it.
 * When the second one arrives, rope setup goes out to every client, straight from the server or
 * through a command from a client. Each client then turns off the trigger collider, adds a
 * SpringJoint on the second player pulling toward the first player's Rigidbody, and switches on
 * the rope visual. Rope length is a server-set synced value: holding E or the B button shortens it
 * through commands, releasing restores the maximum, and the change hook copies each new length
 * into the joint's max distance.
 */
using UnityEngine;
using Mirror;
using RopeToolkit;

public class ChainSphere : NetworkBehaviour
{
    public Transform player1; 
    public Transform player2; 
    private Rigidbody rb1; 
    private Rigidbody rb2; 
    [SyncVar(hook = nameof(OnRopeLengthChanged))]
    public float ropeLength = 5f;
    public float swingForce = 10f; 
    public float damping = 5f; 
    private SpringJoint ropeJoint; 
    public float minRopeLength = 2f; 
    public float maxRopeLength = 5f;
    public float ropeAdjustSpeed = 2f; 
    public RopeConnection connection1;
    public RopeConnection connection2;
    public Rope rope;
    public Material ropeMaterial;

    private void OnTriggerEnter(Collider other)
    {
        // Colliders without the tag are ignored. The second slot only takes a different transform,
        // so one player leaving and re-entering cannot fill both slots.
        if (!other.CompareTag("Player")) return;

        if (player1 == null)
        {
            player1 = other.transform; 
            rb1 = player1.GetComponent<Rigidbody>(); 

        }
        else if (player2 == null && other.transform != player1)
        {
            player2 = other.transform; 
            rb2 = player2.GetComponent<Rigidbody>(); 

            if (isServer)
            {
                RpcSetupRope(player1.gameObject, player2.gameObject);
            }
            else
            {
                CmdSetupRope(player1.gameObject, player2.gameObject);
            }
        }
    }
    [Command(requiresAuthority = false)]
    void CmdSetupRope(GameObject p1, GameObject p2)
    {
        RpcSetupRope(p1, p2);
        GetComponent<BoxCollider>().enabled = false;
    }
    [ClientRpc]
    void RpcSetupRope(GameObject p1, GameObject p2)
    {
        player1 = p1.transform;
        player2 = p2.transform;
        rb1 = player1.GetComponent<Rigidbody>();
        rb2 = player2.GetComponent<Rigidbody>();
        GetComponent<BoxCollider>().enabled = false;
        SetupRope();
    }
    void SetupRope()
    {
        // Leaves early when a player is missing or a joint already exists, so repeated RPCs never
        // stack joints.
        if (player1 == null || player2 == null || ropeJoint != null) return;

        ropeJoint = player2.gameObject.AddComponent<SpringJoint>(); 
        ropeJoint.connectedBody = rb1; 
        ropeJoint.spring = swingForce; 
        ropeJoint.damper = damping; 
        ropeJoint.minDistance = 0f; 
        ropeJoint.maxDistance = ropeLength; 
        ropeJoint.autoConfigureConnectedAnchor = false; 
        // With auto-configure off and a zero connected anchor, the joint pulls toward the first
        // player's Rigidbody origin.
        ropeJoint.connectedAnchor = Vector3.zero; 
        
        // The ends are crossed: connection2 follows player1 and connection1 follows player2.
        // Checking rope.enabled makes this part run only once.
        if (!rope.enabled)
        {
            connection2.transformSettings.transform = player1;
            connection1.transformSettings.transform = player2;

            connection2.enabled = true;
            connection1.enabled = true;
            rope.enabled = true;
        }
    }
    
    private void Update()
    {
        if (player1 == null || player2 == null)
            return;
        var distance = Vector3.Distance(player1.position, player2.position );
        UpdateRopeMaterialColor(distance);
        if (Input.GetKey(KeyCode.E)||Input.GetButton("BButton"))
        {
            // The delta is negative, so holding shortens the rope by ropeAdjustSpeed per second.
            // For example, 2 per second at 60 fps sends about -0.033 each frame.
            CmdAdjustRopeLength(-ropeAdjustSpeed * Time.deltaTime);
        }
        else if (Input.GetKeyUp(KeyCode.E) || Input.GetButtonUp("BButton"))
        {
            CmdResetRopeLength();
        }
    }
    [Command(requiresAuthority = false)]
    void CmdAdjustRopeLength(float delta)
    {
        // The result stays within minRopeLength..maxRopeLength, which is 2..5 with the defaults.
        float newLength = Mathf.Clamp(ropeLength + delta, minRopeLength, maxRopeLength);
        SetRopeLength(newLength);
    }

    [Command(requiresAuthority = false)]
    void CmdResetRopeLength()
    {
        SetRopeLength(maxRopeLength);
    }

    void OnRopeLengthChanged(float oldLength, float newLength)
    {
        if (ropeJoint != null)
        {
            // The hook runs when the SyncVar changes, keeping the joint's limit equal to the
            // synced length.
            ropeJoint.maxDistance = newLength;
        }

        if (rope != null)
        {
            ropeLength = newLength;
        }
    }
    [Server]
    public void SetRopeLength(float length)
    {
        ropeLength = length;
    }
    void UpdateRopeMaterialColor(float distance)
    {
        if (ropeMaterial == null) return;

        // InverseLerp clamps to 0..1. With defaults 2..5, a distance of 3.5 gives t = 0.5, halfway
        // to red; 2 or less stays white, and 5 or more is full red.
        float t = Mathf.InverseLerp(minRopeLength, maxRopeLength, distance);
        Color color = Color.Lerp(Color.white, Color.red,t);
        ropeMaterial.color = color;
    }
}
