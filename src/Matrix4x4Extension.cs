/*
 * Builds OpenGL-convention projection matrices from explicit frustum or box bounds, in the layout
 * of glFrustum and glOrtho, which CameraExtension.GetProjectionMatrix uses with shifted, possibly
 * off-center edges. Both fill a fresh all-zero matrix entry by entry through the [row, column]
 * indexer.
 */
using UnityEngine;

public static class Matrix4x4Extension
{
    public static Matrix4x4 GetPerspectiveProjection(float left, float right, float bottom, float top, float near, float far)
    {
        float m00 = 2.0f * near / (right - left);
        float m01 = 0.0f;
        // Nonzero only for an off-center frustum; it shears x by depth so the asymmetric edges
        // land on -1 and 1 after the divide by w.
        float m02 = (right + left) / (right - left);
        float m03 = 0.0f;

        float m10 = 0.0f;
        float m11 = 2.0f * near / (top - bottom);
        float m12 = (top + bottom) / (top - bottom);
        float m13 = 0.0f;

        float m20 = 0.0f;
        float m21 = 0.0f;
        // These two map view-space z from -near to -far onto -1 to 1 after division; with near 0.3
        // and far 1000, m22 ≈ -1.0006 and m23 ≈ -0.6002.
        float m22 = -(far + near) / (far - near);
        float m23 = -(2.0f * far * near) / (far - near);

        float m30 = 0.0f;
        float m31 = 0.0f;
        // Copies -z into w, which supplies the perspective divide.
        float m32 = -1.0f;
        float m33 = 0.0f;

        Matrix4x4 result = new Matrix4x4(); 
        result[0, 0] = m00; result[0, 1] = m01; result[0, 2] = m02; result[0, 3] = m03;
        result[1, 0] = m10; result[1, 1] = m11; result[1, 2] = m12; result[1, 3] = m13;
        result[2, 0] = m20; result[2, 1] = m21; result[2, 2] = m22; result[2, 3] = m23;
        result[3, 0] = m30; result[3, 1] = m31; result[3, 2] = m32; result[3, 3] = m33;
        return result;
    }

    public static Matrix4x4 GetOrthographicProjection(float left, float right, float bottom, float top, float near, float far)
    {
        float m00 = 2.0f / (right - left);
        float m01 = 0.0f;
        float m02 = 0.0f;
        // Translation sits in the last column because the orthographic map is affine, and m33 of 1
        // keeps w at 1.
        float m03 = -(right + left) / (right - left);

        float m10 = 0.0f;
        float m11 = 2.0f / (top - bottom);
        float m12 = 0.0f;
        float m13 = -(top + bottom) / (top - bottom);

        float m20 = 0.0f;
        float m21 = 0.0f;
        // Negative because view space looks down -z, so z = -near maps to -1 and z = -far to 1.
        float m22 = -2.0f / (far - near);
        float m23 = -(far + near) / (far - near);

        float m30 = 0.0f;
        float m31 = 0.0f;
        float m32 = 0.0f;
        float m33 = 1.0f;

        Matrix4x4 result = new Matrix4x4();
        result[0, 0] = m00; result[0, 1] = m01; result[0, 2] = m02; result[0, 3] = m03;
        result[1, 0] = m10; result[1, 1] = m11; result[1, 2] = m12; result[1, 3] = m13;
        result[2, 0] = m20; result[2, 1] = m21; result[2, 2] = m22; result[2, 3] = m23;
        result[3, 0] = m30; result[3, 1] = m31; result[3, 2] = m32; result[3, 3] = m33;
        return result;
    }


}
