/*
 * Checks the camera and math extension methods against hand-worked values: projection extents and
 * matrices for a perspective, an orthographic and a null camera, off-axis projection matrices, and
 * 2D signed angle and rotation. Same compares two matrices entry by entry to four decimals.
 */
using UnityEngine;
using Xunit;
using static Play;

public class LibraryTests
{
    static void Same(Matrix4x4 expected, Matrix4x4 actual)
    {
        for (int i = 0; i < 16; i++) Assert.Equal(expected[i / 4, i % 4], actual[i / 4, i % 4], 4);
    }

    [Fact]
    public void CameraExtentsAndMatrixForPerspectiveOrthographicStereoAndNull()
    {
        Start();
        Input("1");
        var camera = Camera.main;
        // Half of the default 60° field of view gives h = tan 30°, and the 1920 × 1080 screen
        // gives the aspect that turns h into w.
        float h = Mathf.Tan(30f * Mathf.Deg2Rad), w = h * 1920f / 1080f;
        Assert.Equal(new Vector4(w, h, 0f, 0f), camera.GetProjectionExtents());
        // A pixel offset of (1, 2) adds w/960 and 2h/540, because each pixel is the extent divided
        // by half the screen size.
        Assert.Equal(new Vector4(w, h, w / 960f, 2f * h / 540f), camera.GetProjectionExtents(1f, 2f));
        Assert.Equal(new Vector4(w, h, 0f, 0f), camera.GetProjectionExtents(Camera.StereoscopicEye.Left));
        Same(camera.projectionMatrix, camera.GetProjectionMatrix());

        camera.orthographic = true;
        Assert.Equal(new Vector4(5f * 1920f / 1080f, 5f, 0f, 0f), camera.GetProjectionExtents());
        Same(camera.projectionMatrix, camera.GetProjectionMatrix());

        Assert.Equal(Vector4.zero, ((Camera)null).GetProjectionExtents());
        Same(Matrix4x4.identity, ((Camera)null).GetProjectionMatrix());
    }

    [Fact]
    public void OffAxisProjectionsMapTheirBoxToTheClipCube()
    {
        var perspective = Matrix4x4Extension.GetPerspectiveProjection(-1f, 3f, -2f, 2f, 1f, 3f);
        // On the near plane at distance 1, right 3 and top 2 map to the upper corner. At the far
        // distance 3, the point (−3, −6) is left −1 and bottom −2 scaled by 3, so it maps to the
        // lower corner.
        Near(new Vector3(1f, 1f, -1f), perspective.MultiplyPoint(new Vector3(3f, 2f, -1f)));
        Near(new Vector3(-1f, -1f, 1f), perspective.MultiplyPoint(new Vector3(-3f, -6f, -3f)));

        var orthographic = Matrix4x4Extension.GetOrthographicProjection(-2f, 2f, -1f, 3f, 1f, 5f);
        // In the orthographic case the depth maps linearly: z −5 is the far plane and gives 1,
        // while z −1 is the near plane and gives −1.
        Near(new Vector3(1f, 1f, 1f), orthographic.MultiplyPoint(new Vector3(2f, 3f, -5f)));
        Near(new Vector3(-1f, -1f, -1f), orthographic.MultiplyPoint(new Vector3(-2f, -1f, -1f)));
    }

    [Fact]
    public void SignedAngleAndRotate()
    {
        Assert.Equal(Mathf.PI / 2f, new Vector2(1f, 0f).SignedAngle(new Vector2(0f, 1f)), 5);
        Assert.Equal(-Mathf.PI / 2f, new Vector2(0f, 1f).SignedAngle(new Vector2(1f, 0f)), 5);
        Assert.Equal(Mathf.PI / 2f, Vector2.zero.SignedAngle(new Vector2(1f, 0f)), 5);
        Near(new Vector2(0f, 1f), new Vector2(1f, 0f).Rotate(Mathf.PI / 2f));
    }
}
