/*
 * Maps each ColorStyleNames value to a fixed RGB colour and derives lighter or darker variants
 * from it. Awake puts the last awakened instance in the static instance field so other scripts can
 * call it.
 */
using System;
using UnityEngine;

/// <summary>
/// The app's colour styles. The table lives in the class; offsets make a style lighter or darker
/// by a fixed step on r, g and b.
/// </summary>
public class ColorStyleUtil : MonoBehaviour
{
    public static ColorStyleUtil instance;

    private const float OffsetStep = 0.1f;

    private void Awake()
    {
        instance = this;
    }

    public Color GetColorFromStyle(ColorStyleNames name)
    {
        switch (name)
        {
            case ColorStyleNames.Background:
                return new Color(0.12f, 0.12f, 0.12f);
            case ColorStyleNames.Primary:
                return new Color(1f, 0.22f, 0f);
            case ColorStyleNames.Secondary:
                return new Color(0.25f, 0.25f, 0.25f);
            case ColorStyleNames.Accent:
                return new Color(0f, 0.6f, 1f);
            case ColorStyleNames.Text:
                return new Color(1f, 1f, 1f);
            case ColorStyleNames.Disabled:
                return new Color(0.5f, 0.5f, 0.5f);
            default:
                // Any value outside the six handled styles throws ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException(nameof(name), name, null);
        }
    }

    /// <summary>
    /// Any offset other than Light or Dark returns the base colour. For example, Primary (1, 0.22,
    /// 0) with Dark gives (0.9, 0.12, 0), with blue clamped at 0. With Light it gives (1, 0.32,
    /// 0.1), with red clamped at 1.
    /// </summary>
    public Color GetOffsetColorFromStyle(ColorStyleOffsets offset, ColorStyleNames name)
    {
        Color color = GetColorFromStyle(name);
        switch (offset)
        {
            case ColorStyleOffsets.Light:
                return Shift(color, OffsetStep);
            case ColorStyleOffsets.Dark:
                return Shift(color, -OffsetStep);
            default:
                return color;
        }
    }

    private static Color Shift(Color color, float step)
    {
        // Each channel is clamped to 0..1 on its own and alpha is kept, so colours near the limits
        // change hue as well as lightness.
        return new Color(Mathf.Clamp01(color.r + step), Mathf.Clamp01(color.g + step), Mathf.Clamp01(color.b + step), color.a);
    }
}
