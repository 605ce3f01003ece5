using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;
using QuavaVex.Services.Analog;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using UnityEngine;

/// <summary>
/// While polling is on, each Update reads the selected pedal's inputs and hands them to the pedal,
/// which raises them as an AnalogInput event.
/// </summary>
public class PollingAndLoggingService : MonoBehaviour
{
    private bool _pollingForUI;

    public void StartPollingforUI()
    {
        _pollingForUI = true;
    }

    public void StopPollingforUI()
    {
        _pollingForUI = false;
    }

    private void Update()
    {
        if (!_pollingForUI || PedalDeviceHolder.instance == null)
        {
            return;
        }

        SimSportsPedal pedal = PedalDeviceHolder.instance.selectedPedal;
        if (pedal == null || !pedal.initialized)
        {
            return;
        }

        // Reply: 02 31, then per pin raw, linearized, calibrated, deadzone and response curve,
        // 16-bit high byte first, from byte 2.
        byte[] data = pedal.analogService.GetDeviceInput((int)Enums.GetAnalogInputs.Raw_Cal_Dead_ResponseCurve);
        if (data[0] != 0x02 || data[1] != 0x31)
        {
            return;
        }

        PedalInputHolder[] holders = new PedalInputHolder[pedal.NUMBER_OF_ANALOG_PINS];
        for (int pin = 0; pin < holders.Length; pin++)
        {
            int offset = 2 + pin * 10;
            holders[pin] = new PedalInputHolder
            {
                raw = Read16(data, offset),
                linearized = Read16(data, offset + 2),
                calibrated = Read16(data, offset + 4),
                deadzone = Read16(data, offset + 6),
                responseCurve = Read16(data, offset + 8)
            };
        }
        pedal.SetAnalogInputs(holders);
    }

    private static int Read16(byte[] data, int index)
    {
        return data[index] << 8 | data[index + 1];
    }
}
