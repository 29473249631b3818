/*
 * Plays the game through the Play helpers and checks level features: the ladder door and falling
 * ladder, the rope that ties two players in the chain sphere, the jump platform, the moving
 * platform and the time-scale keys. Each test starts or hosts a game, feeds steps to Input and
 * asserts on scene objects found by name. The rope tests share TieInTheChainSphere to set up the
 * two players.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class EnvironmentTests
{
    [Fact]
    public void TheLadderDoorSwingsOpenThenTheLadderExtendsThenFallsFree()
    {
        Start(1);
        var body = Get<Rigidbody>("LadderBody");
        Input("30");
        // The value −240 reads back unwrapped because Transform returns the angles last set while
        // the rotation is unchanged.
        Assert.Equal(-240f, Find("Door").transform.localEulerAngles.z, 2);
        Assert.InRange(body.transform.localScale.y, 1.1f, 14f);
        Assert.True(body.isKinematic);
        Input("50");
        // A full length of 15 with the body no longer kinematic is the free fall in the test name.
        Assert.Equal(15f, body.transform.localScale.y, 2);
        Assert.False(body.isKinematic);
    }

    /// <summary>Host and joined player fly (N) side by side into the chain sphere, 2 apart, and land.</summary>
    static SpringJoint TieInTheChainSphere()
    {
        Host(match: true, join: true);
        Input("N", "75 D", "N", "5");
        // Single throws unless exactly one of the two players carries the SpringJoint, so the rope
        // is made once per pair.
        return All("GamePlayer(Clone)").Select(p => p.GetComponent<SpringJoint>()).Single(j => j != null);
    }

    [Fact]
    public void TwoPlayersInTheChainSphereAreTiedByARopeThatEShortensAndThatReddensWithDistance()
    {
        var joint = TieInTheChainSphere();
        Assert.Contains(joint.connectedBody.gameObject, All("GamePlayer(Clone)").Where(p => p != joint.gameObject));
        Assert.Equal(5f, joint.maxDistance);
        var material = Get<ChainSphere>("ChainSphere").ropeMaterial;
        Assert.Equal(Color.white, material.color);

        Input("100 E");
        // Holding E shortens the rope to 2 and stops there, and one step without E puts it back to
        // 5.
        Assert.Equal(2f, joint.maxDistance, 3);
        Input("1");
        Assert.Equal(5f, joint.maxDistance);

        Input("20 A");
        // Once the players are farther apart, the rope has turned from white to red 1 and green
        // 0.6.
        Assert.Equal(1f, material.color.r);
        Assert.Equal(0.6f, material.color.g, 2);
    }

    [Fact]
    public void TheJumpPlatformPushesEveryPlayerForwardToSlideOnALongRopeForTwoSeconds()
    {
        var joint = TieInTheChainSphere();
        Input("60 W");
        var players = All("GamePlayer(Clone)").Select(p => p.GetComponent<FirstPersonController>()).ToList();
        Assert.All(players, p => Assert.True(p.isSlide && p.GetComponent<Rigidbody>().linearVelocity.z >= 10f));
        Assert.Equal(1000f, joint.maxDistance);
        Input("100");
        Assert.Equal(10f, joint.maxDistance);
        Assert.All(players, p => Assert.False(p.isSlide));
    }

    [Fact]
    public void APlayerOnTheMovingPlatformRidesItUntilLeavingAndItsAnimatorRunsOnTheServerOnly()
    {
        Start(1);
        Assert.False(Get<Animator>("MovingPlatform").enabled);
        Host(match: true);
        var platform = Find("MovingPlatform").transform;
        Assert.True(platform.GetComponent<Animator>().enabled);
        Input("N", "100 W", "15 D");
        Assert.Equal(platform, Player.transform.parent);
        Input("30 D");
        Assert.Null(Player.transform.parent);
    }

    [Fact]
    public void HoldingOneSlowsTimeToTheMinimumAndTwoSpeedsItBackWithOneWinningBoth()
    {
        Start(1);
        Input("25 Alpha1");
        // The 25 steps holding Alpha1 take the scale from 1 to 0.5. The 50 with both keys held
        // reach 0, so Alpha1 wins. The 25 with Alpha2 alone climb back to 0.5, which shows the two
        // rates are equal.
        Assert.Equal(0.5f, Time.timeScale, 3);
        Input("50 Alpha1 Alpha2");
        Assert.Equal(0f, Time.timeScale);
        Input("25 Alpha2");
        Assert.Equal(0.5f, Time.timeScale, 3);
    }
}
