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
        Assert.Equal(-240f, Find("Door").transform.localEulerAngles.z, 2);
        Assert.InRange(body.transform.localScale.y, 1.1f, 14f);
        Assert.True(body.isKinematic);
        Input("50");
        Assert.Equal(15f, body.transform.localScale.y, 2);
        Assert.False(body.isKinematic);
    }
}
