/*
 * Reads local keyboard and gamepad input every frame and passes it on. Four direction flags and a
 * sprint flag go to the AnimationManager, and pressing Z asks the server to flip the slide flag on
 * the GameManager's FirstPersonController. The GameManager is found on the hierarchy root in
 * Awake, before the first Update.
 */
using Mirror;
using UnityEngine;

public class InputManager : NetworkBehaviour
{
    public AnimationManager animationManager;
    public GameManager manager;

    private void Awake()
    {
        manager = transform.root.GetComponent<GameManager>();
    }

    void Update()
    {
        HandleMovementInput();
        HandleSprintInput();
    }

    private void HandleMovementInput()
    {
        // A stick axis counts only past a 0.1 dead zone; either the key or the axis sets each
        // direction.
        bool forwardKey = Input.GetKey(KeyCode.W) || Input.GetAxis("Vertical")>0.1f ;
        bool backKey = Input.GetKey(KeyCode.S) || Input.GetAxis("Vertical") < -0.1f;
        bool rightKey = Input.GetKey(KeyCode.D) || Input.GetAxis("Horizontal") > 0.1f;
        bool leftKey = Input.GetKey(KeyCode.A) || Input.GetAxis("Horizontal") < -0.1f;

        animationManager.SetMovement("forward", forwardKey);
        animationManager.SetMovement("back", backKey);
        animationManager.SetMovement("right", rightKey);
        animationManager.SetMovement("left", leftKey);

        // Sent only while the GameManager has a controller; the server flips the flag, so repeated
        // presses toggle it back and forth.
        if (Input.GetKeyDown(KeyCode.Z)&& manager.fpc!=null)
        {
            CmdToggleSlide(manager.fpc.netIdentity);
        }
    }
    [Command]
    void CmdToggleSlide(NetworkIdentity playerIdentity)
    {
        FirstPersonController playerController = playerIdentity.GetComponent<FirstPersonController>();
        if (playerController != null)
        {
            playerController.isSlide = !playerController.isSlide;
        }
    }
    private void HandleSprintInput()
    {
        // Sprint needs Left Shift plus a WASD key; stick input alone never sets it.
        bool sprintKey = Input.GetKey(KeyCode.LeftShift) &&
                         (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) ||
                          Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D));
        animationManager.SetSprint(sprintKey);
    }
}
