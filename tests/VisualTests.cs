/*
 * Checks cosmetic behaviour by running the example for some input and then reading transforms,
 * materials, mesh vertices and IK weights by object name. It covers the charm, name label, UI
 * materials, whip, hand IK, body turning, rope grip, gun sway, hook marker and body fading.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.UI;
using Xunit;
using static Play;

public class VisualTests
{
    [Fact]
    public void CharmHangsDownAndSwingsBetweenItsAngles()
    {
        Start();
        Input("300");
        Near(Vector3.down, Find("CharmWeight").transform.up);
        // DeltaAngle maps the local x angle into -180 to 180, so the swing must stay within -95 to
        // -75 without resting at exactly -85.
        float x = Mathf.DeltaAngle(0f, Find("Charm").transform.localEulerAngles.x);
        Assert.InRange(x, -95f, -75f);
        Assert.NotEqual(-85f, x);
    }

    [Fact]
    public void NameLabelFacesTheWayTheCameraFaces()
    {
        Start();
        Input("10");
        Near(Find("Main Camera").transform.forward, Find("NameCanvas").transform.forward);
    }

    [Fact]
    public void EveryUiGraphicGetsItsOwnMaterialOnTop()
    {
        Start();
        Input("1");
        // All Graphic components, inactive ones included, are collected; there must be more than
        // 20.
        var materials = Find("Canvas").GetComponentsInChildren<Graphic>(true).Select(g => g.material).ToList();
        Assert.True(materials.Count > 20);
        Assert.All(materials, m => Assert.Equal(4000, m.renderQueue));
        // Each of these materials uses render queue 4000, no two share a material, and none uses
        // the default graphic material.
        Assert.Equal(materials.Count, materials.Distinct().Count());
        Assert.DoesNotContain(Graphic.defaultGraphicMaterial, materials);
    }

    [Fact]
    public void WhipVerticesWave()
    {
        Start();
        var mesh = Get<MeshFilter>("Whip").mesh;
        Input("10");
        // Mesh.vertices returns a copy, so first keeps the vertices from the earlier point to
        // compare with.
        var first = mesh.vertices;
        Input("10");
        Assert.Contains(first, v => v.y != 0f);
        // Only y values change between the two readings while x stays the same, so the wave moves
        // vertices vertically.
        Assert.NotEqual(first.Select(v => v.y), mesh.vertices.Select(v => v.y));
        Assert.Equal(first.Select(v => v.x), mesh.vertices.Select(v => v.x));
    }

    [Fact]
    public void HandTargetsFollowTheirTargetsAndWithoutOneTheIkDrops()
    {
        Host();
        Input("50");
        // In the lobby, the player's left hand target sits on the main camera's position.
        Near(Find("Main Camera").transform.position, Find("LobbyPlayer(Clone)").transform.Find("LeftHandTarget").position);
        Input("Lobby", "80", "Start", "5", "Ready", "5");
        Near(Find("RightHandRest").transform.position, Player.transform.Find("Model/RightHandTarget").position);
        // In the match, the right hand IK is fully on at RightHandRest and the left hand IK is at
        // 0 because it has no target.
        Assert.Equal(1f, Player.transform.Find("Model/RightHandIK").GetComponent<TwoBoneIKConstraint>().weight);
        Assert.Equal(0f, Player.transform.Find("Model/LeftHandIK").GetComponent<TwoBoneIKConstraint>().weight);
    }

    [Fact]
    public void TheBodyTurnsToTheCameraHeadingAndTowardTheRopeWhilePullingWithTheRightHandOnIt()
    {
        Host(match: true);
        Input("Space", "10 Mouse_X=9", "60");
        // Turning with Mouse_X = 9 turns the body to a yaw of 90.
        Assert.Equal(90f, Player.transform.eulerAngles.y, 0);
        Input("10 Mouse_X=9", "40 Mouse0");
        // While pulling, the body faces the rope and the right hand target stays on RopeGrip.
        Near((Find("GrappleRope").transform.position - Player.transform.position).normalized, Player.transform.forward, 0.05f);
        Near(Find("RopeGrip").transform.position, Player.transform.Find("Model/RightHandTarget").position, 0.05f);
    }

    [Fact]
    public void TheRopeGripSweepsFromStartToEndWhilePullingAndSnapsBack()
    {
        Host(match: true);
        Input("20 Mouse_X=9", "20", "25 Mouse0");
        var (start, end, grip) = (Find("RopeStart").transform, Find("RopeEnd").transform, Find("RopeGrip").transform);
        // Partway through the pull the grip is at the midpoint between RopeStart and RopeEnd. It
        // reaches the end as the pull goes on and snaps back to the start after release.
        Near(Vector3.Lerp(start.position, end.position, 0.5f), grip.position, 0.05f);
        Input("40 Mouse0");
        Near(end.position, grip.position);
        Input("2");
        Near(start.position, grip.position);
    }

    [Fact]
    public void TheGunLagsTheMouseAndBobsWhileWalking()
    {
        Host(match: true);
        var (gun, rest) = (Find("Gun").transform, Find("GunPos").transform);
        Input("10 Mouse_X=9");
        // Right after the turn the gun trails its rest point by 0.06 on x; walking then bobs it
        // between 0.005 and 0.02 above rest.
        Near(rest.localPosition + new Vector3(-0.06f, 0f, 0f), gun.localPosition);
        Input("20", "15 W");
        Assert.InRange(gun.localPosition.y - rest.localPosition.y, 0.005f, 0.02f);
    }

    [Fact]
    public void TheHookMarkerSitsAtItsTargetsScreenPointScaledByDistanceAndHidesBehindTheCamera()
    {
        Host(match: true);
        var (marker, hookPoint, camera) = (Find("HookMarker"), Find("HookPoint").transform, Get<Camera>("PlayerCamera"));
        Near(camera.WorldToScreenPoint(hookPoint.position), marker.transform.position);
        // The marker's scale is 1 / distance from PlayerCamera to the hook point.
        Assert.Equal(1f / Vector3.Distance(camera.transform.position, hookPoint.position), marker.transform.localScale.x, 3);
        var follow = marker.GetComponent<UIFollow3DObject>();
        // An offset of two units back puts the followed point behind the camera, so the marker
        // scales to zero. Clearing the offset brings it back.
        follow.offset = Vector3.back * 2f;
        Input("1");
        Assert.Equal(Vector3.zero, marker.transform.localScale);
        follow.offset = Vector3.zero;
        Input("1");
        Assert.True(marker.transform.localScale.x > 0f);
    }

    [Fact]
    public void BodyBagAndHeadFadeWhileTheCameraIsNearTheHips()
    {
        Host(match: true);
        var model = Player.transform.Find("Model");
        string Materials() => string.Join(" ", new[] { model, model.Find("Backpack"), model.Find("Head") }.Select(t => t.GetComponent<Renderer>().material.name));
        Assert.Equal("BodyFade BagFade HeadFade", Materials());
        // At the spawn pose the body, backpack and head use the Fade materials; moving the hips 5
        // units down takes them away from the camera, so the normal materials return.
        model.Find("Hips").position += Vector3.down * 5f;
        Input("1");
        Assert.Equal("Body Bag Head", Materials());
    }
}
