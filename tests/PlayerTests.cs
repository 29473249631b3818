/*
 * Checks the local player's movement, tools and HUD in "Design" after Host(match: true), which
 * hosts, starts the match and clicks Ready. Each test types input lines naming keys and mouse axes
 * (such as "20 W" or "10 Mouse_X=9"). It then compares the player's transform, Rigidbody, Animator
 * and spawned clones with points measured from the first spawn point. Some tests call Host again
 * partway through to begin a fresh run from the same spawn.
 */
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The player's jobs in "Design", from the first spawn point (-3, 1, 0) facing +Z.</summary>
public class PlayerTests
{
    /// <summary>
    /// Body and Animator look up Player again on every use, so they follow the new player after a
    /// re-host.
    /// </summary>
    static Rigidbody Body => Player.GetComponent<Rigidbody>();
    static Animator Animator => Player.transform.Find("Model").GetComponent<Animator>();
    /// <summary>Where the view from the spawn point meets the wall ahead.</summary>
    static readonly Vector3 WallPoint = new Vector3(-3f, 1.7f, 11.75f);

    [Fact]
    public void WasdWalksWhileGroundedAndShiftSprints()
    {
        Host(match: true);
        Input("20 W");
        // The first "20 W" leaves the player at the spawn point; after Space, the same input moves
        // it to about z = 1.2.
        Near(new Vector3(-3f, 1f, 0f), Player.transform.position);

        Input("Space", "20 W");
        Near(new Vector3(-3f, 1f, 1.2f), Player.transform.position, 0.05f);
        Assert.True(Animator.GetBool("forward") && !Animator.GetBool("back") && !Animator.GetBool("sprint") && !Animator.GetBool("jump"));

        // Holding LeftShift raises walkSpeed to 6 and sets the sprint flag; z ends between 3.5 and
        // 3.65.
        Input("20 W LeftShift");
        Assert.Equal(6f, Player.GetComponent<FirstPersonController>().walkSpeed);
        Assert.True(Animator.GetBool("sprint"));
        Assert.InRange(Player.transform.position.z, 3.5f, 3.65f);
    }

    [Fact]
    public void InTheAirWasdPushesAlongTheCameraTowardTheAirborneSpeed()
    {
        Host(match: true);
        Input("Space", "10 Mouse_X=9", "20");
        // Lifting the player 20 units keeps it airborne. After the Mouse_X = 9 turn, W then pushes
        // velocity along +X, the camera heading, with almost no z, and TransformWASD's speed rises
        // above 10.
        Player.transform.position += Vector3.up * 20f;
        Input("10 W");
        Assert.True(Body.linearVelocity.x > 0.2f && Mathf.Abs(Body.linearVelocity.z) < 0.05f, Body.linearVelocity.ToString());
        Assert.True(Player.GetComponent<TransformWASD>().speed > 10f);
        Assert.True(Animator.GetBool("jump"));
    }

    [Fact]
    public void FAtTheGrappleSurfaceHoldsTheBodyAndSpawnsTheSpike()
    {
        Host(match: true);
        // Facing straight ahead there is no grapple surface, so F keeps the body dynamic and
        // spawns no spike.
        Input("Space", "F", "5");
        Assert.False(Body.isKinematic);
        Assert.Empty(All("HookSpike(Clone)"));

        // Turning with Mouse_X = -9 faces the grapple surface and shows GrabInfo. F then freezes
        // the body, swaps the prompt to ReleaseInfo, places the spike at (-4.75, 1.7, 0) and sets
        // the left hand IK weight to 1.
        Input("10 Mouse_X=-9", "5");
        Assert.True(Find("GrabInfo").activeSelf);
        Input("F", "5");
        var hand = Player.transform.Find("Model/LeftHandIK").GetComponent<TwoBoneIKConstraint>();
        Assert.True(Body.isKinematic && Find("ReleaseInfo").activeSelf && !Find("GrabInfo").activeSelf);
        Near(new Vector3(-4.75f, 1.7f, 0f), Find("HookSpike(Clone)").transform.position);
        Assert.Equal(1f, hand.weight);

        // A second F lets go: the body is dynamic again and the hand weight drops to 0.
        Input("F", "5");
        Assert.False(Body.isKinematic);
        Assert.Equal(0f, hand.weight);

        Player.transform.position += Vector3.up * 0.5f;
        // After raising the player 0.5 units, F then Space gives an upward speed above 9.
        Input("F", "Space", "1");
        Assert.True(Body.linearVelocity.y > 9f);
    }

    [Fact]
    public void HoldingTheLeftButtonPullsThePlayerToTheTargetOrAHookedBoxToThePlayer()
    {
        Host(match: true);
        Input("20 Mouse_X=9", "20", "40 Mouse0");
        var rope = Find("GrappleRope").transform;
        // While Mouse0 is held, the rope stretches (scale z > 5) and the player moves toward
        // negative z. The pull stops between z = -15.2 and -15, and the rope scale goes back to
        // zero after release.
        Assert.True(rope.localScale.z > 5f);
        Assert.True(Player.transform.position.z < -2f);
        Input("80 Mouse0");
        Assert.InRange(Player.transform.position.z, -15.2f, -15f);
        Input("2");
        Assert.Equal(Vector3.zero, rope.localScale);

        Host(match: true);
        // With Mouse_X = -4.5 the hook catches HookBox, so the box is pulled to within 1.5 units
        // of the player, who stays at the spawn point.
        Input("10 Mouse_X=-4.5", "20", "90 Mouse0");
        Assert.True(Vector3.Distance(Find("HookBox").transform.position, Player.transform.position) < 1.5f);
        Near(new Vector3(-3f, 1f, 0f), Player.transform.position, 0.05f);

        Host(match: true);
        // The box is still pulled in after being made kinematic.
        Get<Rigidbody>("HookBox").isKinematic = true;
        Input("10 Mouse_X=-4.5", "20", "90 Mouse0");
        Assert.True(Vector3.Distance(Find("HookBox").transform.position, Player.transform.position) < 1.5f);
    }

    [Fact]
    public void TheSpearFliesToTheWallInViewAndEndsFacingIntoIt()
    {
        Host(match: true);
        Input("Alpha2", "5");
        // Alpha2 selects the spear, whose valid preview sits at WallPoint.
        Near(WallPoint, Find("SpearPreviewValid(Clone)").transform.position);
        Input("Mouse0", "4");
        var spear = Find("Spear(Clone)").transform;
        // Mid-flight the spear is between z = 1 and half a unit short of the wall. Later it rests
        // at WallPoint, pointing +Z into the wall.
        Assert.InRange(spear.position.z, 1f, WallPoint.z - 0.5f);
        Input("20");
        Near(WallPoint, spear.position);
        Near(Vector3.forward, spear.forward);
    }

    [Fact]
    public void PlacementPreviewsFlatGroundAsValidSteepSurfacesAsInvalidAndPlacesOnClick()
    {
        Host(match: true);
        // Alpha3 selects placement; turned to a steep surface, only the invalid preview shows and
        // a click places nothing.
        Input("Alpha3", "10 Mouse_X=-9", "Mouse0", "5");
        Assert.True(Find("PlacementPreviewInvalid(Clone)").activeSelf);
        Assert.False(Find("PlacementPreviewValid(Clone)").activeSelf);
        Assert.Empty(All("PlacedObject(Clone)"));

        // Looking down at flat ground shows the valid preview at (-3, 0, 2.94), and a click places
        // the object exactly there.
        Input("10 Mouse_X=9 Mouse_Y=-3", "5");
        var valid = Find("PlacementPreviewValid(Clone)");
        Assert.True(valid.activeSelf);
        Near(new Vector3(-3f, 0f, 2.94f), valid.transform.position);
        Input("Mouse0", "1");
        Near(valid.transform.position, Find("PlacedObject(Clone)").transform.position);
    }

    [Fact]
    public void SlotKeysHighlightAndScaleTheirSlotAndTurnOnOnlyItsTool()
    {
        Host(match: true);
        var manager = Player.GetComponent<GameManager>();
        Input("Alpha2", "20");
        // The selected slot is highlighted and scaled to 1.2 while the others stay at 1, and only
        // its tool is on.
        Assert.True(Find("Slot2").transform.Find("Highlight").gameObject.activeSelf && !Find("Slot1").transform.Find("Highlight").gameObject.activeSelf);
        Near(Vector3.one * 1.2f, Find("Slot2").transform.localScale);
        Near(Vector3.one, Find("Slot1").transform.localScale);
        Assert.True(manager.spear.enabled && !manager.placementSystem.enabled && !manager.grapplingHook.isActive);

        // After Alpha3 then Alpha4, Slot3 is still selected with placement on.
        Input("Alpha3", "Alpha4", "20");
        Near(Vector3.one * 1.2f, Find("Slot3").transform.localScale);
        Assert.True(manager.placementSystem.enabled && !manager.spear.enabled);
        Input("Alpha1", "5");
        Assert.True(manager.grapplingHook.isActive && !manager.placementSystem.enabled);
    }

    [Fact]
    public void TheMiddleButtonDropsAPingWhereTheViewHits()
    {
        Host(match: true);
        // The middle button drops a ping at WallPoint, facing -Z back out of the wall toward the
        // player.
        Input("Mouse2", "1");
        var ping = Find("Ping(Clone)").transform;
        Near(WallPoint, ping.position);
        Near(Vector3.back, ping.forward);
    }

    [Fact]
    public void TheMarkerIsGreenOnAWallRedOnACustomWallAndFadedElsewhere()
    {
        Host(match: true);
        var marker = Get<Image>("Marker");
        Assert.Equal(Color.green, marker.color);
        // On a wall the marker size is 50 * (1 + distance / 20); at WallPoint's distance of 11.75
        // that gives 79.375.
        Assert.Equal(50f * (1f + 11.75f / 20f), marker.rectTransform.sizeDelta.x, 3);

        Input("20 Mouse_X=9", "1");
        // On a custom wall the marker turns red and keeps the base size of 50.
        Assert.Equal(Color.red, marker.color);
        Assert.Equal(50f, marker.rectTransform.sizeDelta.x);

        Input("10 Mouse_X=9", "1");
        // Anywhere else the marker is faded white, 400 by 400 and centred.
        Assert.Equal(new Color(1f, 1f, 1f, 0.2f), marker.color);
        Assert.Equal(new Vector2(400f, 400f), marker.rectTransform.sizeDelta);
        Assert.Equal(Vector2.zero, marker.rectTransform.anchoredPosition);
    }

    [Fact]
    public void TouchingTheLedgeLiftsThenClimbsOnTopAndWaterPlaysSwim()
    {
        Host(match: true);
        // Walking into the ledge lifts the player to between y = 1.4 and 2.5 in the WallClimb
        // state. It then rises above 3.5 and ends on top at y = 2.2, with x between -8 and -6.
        Input("Space", "15 Mouse_X=-9", "20", "62 W", "5");
        Assert.InRange(Player.transform.position.y, 1.4f, 2.5f);
        Assert.True(Animator.GetCurrentAnimatorStateInfo(0).IsName("WallClimb"));
        Input("25");
        Assert.True(Player.transform.position.y > 3.5f);
        Input("30");
        Assert.Equal(2.2f, Player.transform.position.y, 2);
        Assert.InRange(Player.transform.position.x, -8f, -6f);

        Host(match: true);
        // Facing +X instead walks the player into water, which plays "swim".
        Input("Space", "15 Mouse_X=9", "20", "70 W");
        Assert.True(Animator.GetCurrentAnimatorStateInfo(0).IsName("swim"));
    }

    [Fact]
    public void BumpingTheBoxSideClimbsSmoothlyOnTop()
    {
        Host(match: true);
        // While climbing the box side, gravity is off and y stays between 1.05 and 2.5.
        Input("Space", "70 W", "8");
        Assert.InRange(Player.transform.position.y, 1.05f, 2.5f);
        Assert.False(Body.useGravity);
        Input("22");
        // The climb ends at (-3, 3, 5.1) with gravity back on; walking on afterwards settles at y
        // = 2.
        Near(new Vector3(-3f, 3f, 5.1f), Player.transform.position, 0.1f);
        Assert.True(Body.useGravity);
        Input("40 W");
        Assert.Equal(2f, Player.transform.position.y, 2);
        Assert.InRange(Player.transform.position.z, 4.5f, 7.5f);
    }

    [Fact]
    public void NTogglesFlyingThroughWalls()
    {
        Host(match: true);
        // With N on, W carries the player to z = 20 through the wall at 11.75, and LeftControl
        // lowers it by 2.
        Input("N", "100 W");
        Near(new Vector3(-3f, 1f, 20f), Player.transform.position);
        Input("10 LeftControl");
        Near(new Vector3(-3f, -1f, 20f), Player.transform.position);

        // A second N restores a dynamic body with gravity.
        Input("N", "1");
        Assert.True(!Body.isKinematic && Body.useGravity);
    }

    [Fact]
    public void EStretchesARopeToThePointInViewAndKeepsItThere()
    {
        Host(match: true);
        Input("E", "1");
        var rope = Find("Rope(Clone)").transform;
        // The rope sits at the midpoint of the spawn point (-3, 1, 0) and WallPoint: ((1 + 1.7) /
        // 2, 11.75 / 2) gives y = 1.35 and z = 5.875. Its y scale is half that distance.
        Near(new Vector3(-3f, 1.35f, 5.875f), rope.position);
        Assert.Equal(Vector3.Distance(Player.transform.position, WallPoint) / 2f, rope.localScale.y, 3);

        Input("20 Mouse_X=9", "1");
        // Turning the view afterwards leaves the rope where it was placed.
        Near(new Vector3(-3f, 1.35f, 5.875f), rope.position);
    }
}
