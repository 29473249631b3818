/*
 * Mirrors player state into Animator bools. Update copies the controller's grounded flag into
 * "jump" every frame. Public setters let other code drive movement and sprint, and sprint also
 * sets the controller's walking speed.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    [HideInInspector]
    public Animator anim;
    public FirstPersonController FirstPersonController;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        SetJumpState(FirstPersonController.isGrounded);
    }
    public void SetMovement(string direction, bool isMoving)
    {
        anim.SetBool(direction, isMoving); // Update animation state
    }

    public void SetSprint(bool isSprinting)
    {
        anim.SetBool("sprint", isSprinting);

        // Sprinting doubles walkSpeed from 3 to 6.
        if (isSprinting){
        FirstPersonController.walkSpeed = 6f;}

        else {FirstPersonController.walkSpeed  = 3f;}


        
    }

    void SetJumpState(bool isGrounded)
    {
        anim.SetBool("jump", !isGrounded);
    }

    public void SitBike(bool sit)
    {
        
    }
}
