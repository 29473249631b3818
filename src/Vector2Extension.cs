/*
 * Gives the signed angle between two 2D vectors and rotates a 2D vector, both in radians with
 * counter-clockwise positive.
 */
using UnityEngine;

public static class Vector2Extension
{
    public static float SignedAngle(this Vector2 v1, Vector2 v2)
    {
        Vector2 from = v1.normalized;
        Vector2 to = v2.normalized;
        float dot = Vector2.Dot(from, to);
        // Rounding can push the dot of unit vectors slightly past ±1, where Acos returns NaN.
        if (dot > 1.0f) dot = 1.0f;
        if (dot < -1.0f) dot = -1.0f;
        float theta = Mathf.Acos(dot);
        // (-y, x) is from turned 90° counter-clockwise; from (1,0) to (0,1) gives theta π/2 and a
        // positive test, so +π/2.
        if (Vector2.Dot(new Vector2(-from.y, from.x), to) >= 0)
            // Counter-clockwise
            return theta;
        else
            // Clockwise
            return -theta;
    }

    /// <summary>
    /// Applies the standard 2D rotation matrix; rotating (1,0) by π/2 gives about (0,1).
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float theta)
    {
        //Get cos theta and sin theta
        float vX = Mathf.Cos(theta);
        float vY = Mathf.Sin(theta);

        //Calculate normal rotated by theta
        float x = v.x * vX - v.y * vY;
        float y = v.x * vY + v.y * vX;

        return new Vector2(x, y);
    }
}
