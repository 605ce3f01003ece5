using UnityEngine;

/// <summary>
/// Converts LED colours between the engine's 0..1 channels and the device's 0..255 channels.
/// Alpha is not part of an LED colour: device colours are opaque, engine colours come out with a = 1.
/// </summary>
public class PedalLEDController : MonoBehaviour
{
    public static System.Drawing.Color ConvertUnityColorToSystemColor(Color color)
    {
        return System.Drawing.Color.FromArgb(ToByte(color.r), ToByte(color.g), ToByte(color.b));
    }

    public static Color ConvertSystemColorToUnityColor(System.Drawing.Color color)
    {
        return new Color(color.R / 255f, color.G / 255f, color.B / 255f);
    }

    private static int ToByte(float channel)
    {
        return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f);
    }
}
