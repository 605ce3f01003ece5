/*
 * While switched on through LEDTesterState, steps the first connected pedal device's LEDs through
 * the colors array. It advances one colour each time the accumulated time passes
 * timeBetweenColorChange.
 */
using QuavaVex.SimSportsDevices.Manager;
using System.Drawing;
using UnityEngine;
using Color = UnityEngine.Color;

public class LEDTester : MonoBehaviour
{
    private bool testerState;

    public Color[] colors;
    private int currentIndex = 0;

    private float timeCurrent;
    public float timeBetweenColorChange;
    public PedalDeviceHolder deviceHolder;

    private void FixedUpdate()
    {
        if (testerState)
        {
            // In FixedUpdate, Time.deltaTime is the fixed timestep. Example: with 0.02 s steps and
            // a 0.5 s interval, the colour changes about every 26th step, once the total exceeds
            // 0.5.
            timeCurrent += Time.deltaTime;

            if (timeCurrent > timeBetweenColorChange)
            {
                // Resetting to 0 drops any overshoot past the interval, so small delays do not
                // carry over into the next change.
                timeCurrent = 0;
                SetLEDColor();
            }
        }
    }

    public void LEDTesterState(bool state)
    {
        testerState = state;
    }

    public void SetLEDColor()
    {
        // Only the first pedal in the returned list gets the colour. When no pedal is found,
        // nothing is sent.
        if (GlobalDeviceManager.GetAllDevicesOfType<QuavaVex.SimSportsDevices.Devices.Pedals.SimSportsPedal>().Count > 0)
        {
            GlobalDeviceManager.GetAllDevicesOfType<QuavaVex.SimSportsDevices.Devices.Pedals.SimSportsPedal>()[0].
            LedService.SetRGB(PedalLEDController.ConvertUnityColorToSystemColor(colors[currentIndex]));
        }

        // The index advances even when no pedal is connected. It wraps to 0 after the last colour.
        currentIndex++;
        if (currentIndex >= colors.Length)
        {
            currentIndex = 0;
        }
    }
}
