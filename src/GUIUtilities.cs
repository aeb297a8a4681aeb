using UnityEngine;

/// <summary>
/// Helpers for the immediate-mode GUI, which is laid out against a 1920x1080 reference screen.
/// </summary>
public static class GUIUtilities
{
    /// <summary>
    /// Scale of the GUI against the 1080-pixel reference height.
    /// </summary>
    public static float SizeFactor
    {
        get { return Screen.height / 1080f; }
    }

    /// <summary>
    /// Draws text at its natural size, placed against the anchor point (the anchor rect's x and y) by
    /// style.alignment: e.g. LowerRight puts the label's bottom-right corner at the anchor,
    /// MiddleCenter centres it there.
    /// </summary>
    public static void Text(Rect anchor, string text, GUIStyle style)
    {
        Vector2 size = style.CalcSize(new GUIContent(text));
        // TextAnchor runs Upper, Middle, Lower rows of Left, Center, Right.
        int anchorIndex = (int)style.alignment;
        float fractionX = anchorIndex % 3 * 0.5f;
        float fractionY = anchorIndex / 3 * 0.5f;
        GUI.Label(new Rect(anchor.x - size.x * fractionX, anchor.y - size.y * fractionY, size.x, size.y), text, style);
    }
}
