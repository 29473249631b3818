/*
 * Makes the Rigidbody kinematic at start, and enables the GameManager on the same object only when
 * ReadyForStart is called.
 */
using UnityEngine;
using Mirror;

public class OnlineReadyLocalPlayer : NetworkBehaviour
{
    public GameManager manager;
    public Rigidbody body;

    void Start()
    {
        manager = GetComponent<GameManager>();
        body = GetComponent<Rigidbody>();
        body.isKinematic = true;
    }

    void Update()
    {
        
    }

    public void ReadyForStart()
    {
        manager.enabled = true;
    }
}
