using QuavaVex.SimSportsDevices.Devices.Pedals;
using UnityEngine;

/// <summary>
/// Moves the pedals of the 3D model: each pedal sits at its base position plus travel times the
/// pressed amount (0..1).
/// </summary>
public class ModelHandlerPedals : MonoBehaviour
{
    public Transform throttle;
    public Transform brake;
    public Transform clutch;

    /// <summary>
    /// Offset from the base position at a full press.
    /// </summary>
    public Vector3 travel = new Vector3(0f, -1f, 0f);

    private Vector3[] _basePositions;

    private void Awake()
    {
        KeepBasePositions();
    }

    public void MoveToBaseTransform()
    {
        KeepBasePositions();
        foreach (PedalPin pin in new[] { PedalPin.Throttle, PedalPin.Brake, PedalPin.Clutch })
        {
            SetPedalAnimationScale(0f, pin);
        }
    }

    public void SetPedalAnimationScale(float value, PedalPin pin)
    {
        KeepBasePositions();
        Transform pedal = GetPedal(pin);
        if (pedal != null)
        {
            pedal.localPosition = _basePositions[(int)pin] + travel * value;
        }
    }

    /// <summary>
    /// Base positions are taken once, at Awake or at the first call if that comes earlier.
    /// </summary>
    private void KeepBasePositions()
    {
        if (_basePositions != null)
        {
            return;
        }
        _basePositions = new Vector3[3];
        foreach (PedalPin pin in new[] { PedalPin.Throttle, PedalPin.Brake, PedalPin.Clutch })
        {
            Transform pedal = GetPedal(pin);
            if (pedal != null)
            {
                _basePositions[(int)pin] = pedal.localPosition;
            }
        }
    }

    private Transform GetPedal(PedalPin pin)
    {
        switch (pin)
        {
            case PedalPin.Throttle:
                return throttle;
            case PedalPin.Brake:
                return brake;
            case PedalPin.Clutch:
                return clutch;
            default:
                return null;
        }
    }
}
