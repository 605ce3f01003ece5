using UnityEngine;

/// <summary>
/// Sets the frame-rate target for a graphics mode.
/// </summary>
public class FPSTarget : MonoBehaviour
{
    public int normalFrameRate = 60;
    public int lowImpactFrameRate = 15;

    public void UpdateGraphicsMode(GraphicsMode mode)
    {
        Application.targetFrameRate = mode == GraphicsMode.lowImpact ? lowImpactFrameRate : normalFrameRate;
    }
}
