using System.Linq;
using UnityEngine;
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
        var materials = Find("Canvas").GetComponentsInChildren<Graphic>(true).Select(g => g.material).ToList();
        Assert.True(materials.Count > 20);
        Assert.All(materials, m => Assert.Equal(4000, m.renderQueue));
        Assert.Equal(materials.Count, materials.Distinct().Count());
        Assert.DoesNotContain(Graphic.defaultGraphicMaterial, materials);
    }

    [Fact]
    public void WhipVerticesWave()
    {
        Start();
        var mesh = Get<MeshFilter>("Whip").mesh;
        Input("10");
        var first = mesh.vertices;
        Input("10");
        Assert.Contains(first, v => v.y != 0f);
        Assert.NotEqual(first.Select(v => v.y), mesh.vertices.Select(v => v.y));
        Assert.Equal(first.Select(v => v.x), mesh.vertices.Select(v => v.x));
    }
}
