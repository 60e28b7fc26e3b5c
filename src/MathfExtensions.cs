using UnityEngine;

public static class MathfExtensions
{
    /// <summary>
    /// Brings the angle into -360..360, then clamps it to min..max.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }
}
