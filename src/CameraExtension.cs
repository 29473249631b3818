/*
 * Computes the half-width and half-height of a camera's view, plus a sub-pixel shift, and turns
 * them into a projection matrix. The extents come from the camera's field of view or orthographic
 * size, or, for a stereo eye, from unprojecting the corners of that eye's matrix.
 * GetProjectionMatrix feeds the non-stereo extents to the Matrix4x4Extension builders, and the
 * overloads without offsets pass zeros.
 */
using UnityEngine;

public static class CameraExtension
{
    public static Vector4 GetProjectionExtents(this Camera camera)
    {
        return camera.GetProjectionExtents(0.0f, 0.0f);
    }

    public static Vector4 GetProjectionExtents(this Camera camera, float texelOffsetX, float texelOffsetY)
    {
        if (camera == null) return Vector4.zero;

        // Perspective extents lie on the plane one unit in front of the camera, so the tangent of
        // half the vertical FOV is the half-height, while orthographic size is already the
        // half-height in world units; e.g. 60° gives tan 30° ≈ 0.577 and, at aspect 16/9, width2 ≈
        // 1.026.
        float verticalFOV2 = (camera.orthographic == true) ? camera.orthographicSize : Mathf.Tan(0.5f * Mathf.Deg2Rad * camera.fieldOfView);

        float height2 = verticalFOV2;
        float width2 = height2 * camera.aspect;

        // Half the view spans half the pixels, so this is one pixel in extent units; width2 1.026
        // over 1920 pixels gives about 0.00107, so an offset of 0.5 shifts by about 0.00053.
        float texelSizeX = width2  / (0.5f * camera.pixelWidth);
        float texelSizeY = height2 / (0.5f * camera.pixelHeight);

        float extentsX =  texelSizeX * texelOffsetX;
        float extentsY =  texelSizeY * texelOffsetY;

        return new Vector4(width2, height2, extentsX, extentsY);
    }

    public static Vector4 GetProjectionExtents(this Camera camera, Camera.StereoscopicEye eye)
    {
        return camera.GetProjectionExtents(eye, 0.0f, 0.0f);
    }
    
    public static Vector4 GetProjectionExtents(this Camera camera, Camera.StereoscopicEye eye, float texelOffsetX, float texelOffsetY)
    {
        Matrix4x4 projectionMatrix_Inverse = Matrix4x4.Inverse(camera.GetStereoProjectionMatrix(eye));
        
        // Depth 0.95 NDC corners are taken back into eye space; both corners are needed because a
        // stereo eye matrix can be asymmetric.
        Vector3 corner_BottomLeft   = projectionMatrix_Inverse.MultiplyPoint3x4(new Vector3(-1.0f, -1.0f, 0.95f));
        Vector3 corner_TopRight     = projectionMatrix_Inverse.MultiplyPoint3x4(new Vector3(1.0f, 1.0f, 0.95f));

        // Dividing by -z puts both corners on the plane one unit in front of the eye, since view
        // space looks down -z, giving the same units as the non-stereo overload.
        corner_BottomLeft   /= -corner_BottomLeft.z;
        corner_TopRight     /= -corner_TopRight.z;

        float width2    = 0.5f * (corner_TopRight.x - corner_BottomLeft.x);
        float height2   = 0.5f * (corner_TopRight.y - corner_BottomLeft.y);

        float texelSizeX = width2  / (0.5f * camera.pixelWidth);
        float texelSizeY = height2 / (0.5f * camera.pixelHeight);

        // The center can sit off zero for an off-axis eye frustum, and the pixel offset is added
        // on top of it.
        float centerX   = 0.5f * (corner_TopRight.x + corner_BottomLeft.x) + texelSizeX * texelOffsetX;
        float centerY   = 0.5f * (corner_TopRight.y + corner_BottomLeft.y) + texelSizeY * texelOffsetY;

        return new Vector4(width2, height2, centerX, centerY);
    }

    public static Matrix4x4 GetProjectionMatrix(this Camera camera)
    {
        return camera.GetProjectionMatrix(0.0f, 0.0f);
    }

    public static Matrix4x4 GetProjectionMatrix(this Camera camera, float texelOffsetX, float texelOffsetY)
    {
        if (camera == null) return Matrix4x4.identity;
        
        Vector4 projectionExtents = camera.GetProjectionExtents(texelOffsetX, texelOffsetY);

        float far       = camera.farClipPlane;
        float near      = camera.nearClipPlane;

        // Edges are center plus or minus half extent; for perspective they are scaled by near to
        // lie on the near plane, while orthographic extents are used as they are.
        float left      = projectionExtents.z - projectionExtents.x;
        float right     = projectionExtents.z + projectionExtents.x;
        float top       = projectionExtents.w + projectionExtents.y;
        float bottom    = projectionExtents.w - projectionExtents.y;

        return (camera.orthographic) 
            ? Matrix4x4Extension.GetOrthographicProjection(left, right, bottom, top, near, far) 
            : Matrix4x4Extension.GetPerspectiveProjection(left * near, right * near, bottom * near, top * near, near, far);
    }
}
