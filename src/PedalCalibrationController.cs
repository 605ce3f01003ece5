using UnityEngine;

public class PedalCalibrationController : MonoBehaviour
{
    /// <summary>
    /// Maps a 16-bit device value (0..65535) to 0..1.
    /// </summary>
    public static float Convert16BitValToUnityPercent(int value)
    {
        return value / 65535f;
    }
}
