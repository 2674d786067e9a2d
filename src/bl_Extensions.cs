using UnityEngine;

public static class bl_Extensions
{
    public static int ParseToInt(this string text)
    {
        int value;
        int.TryParse(text, out value);
        return value;
    }

    /// <summary>
    /// 1 is true.
    /// </summary>
    public static bool IsTrue(int value)
    {
        return value == 1;
    }

    public static int ToIntBool(this bool value)
    {
        return value ? 1 : 0;
    }

    /// <summary>
    /// Where the world point, seen through the camera, falls on a screen-space canvas.
    /// </summary>
    public static Vector3 CalculatePositionFromTransformToRectTransform(Canvas canvas, Vector3 position, Camera cam)
    {
        return cam == null ? position : cam.WorldToScreenPoint(position);
    }

    /// <summary>
    /// Where the mouse falls on a screen-space canvas.
    /// </summary>
    public static Vector3 CalculatePositionFromMouseToRectTransform(Canvas canvas, Camera cam)
    {
        return Input.mousePosition;
    }
}
