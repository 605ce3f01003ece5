/*
 * Drives the LED settings page through the simulated world and checks what reaches the pedal. The
 * first test checks the colour wheel: the angle sets the hue, the distance from the centre sets
 * the saturation, and the brightness slider sets the value. It also checks that the marker and
 * slider follow a colour set in code. The second test checks how the on/off switch tracks black
 * and gates the controls. The third test checks that the tester cycles the device LED and leaves
 * it red once stopped.
 */
using System;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using StandIn.Hid;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SystemColor = System.Drawing.Color;

namespace Tests
{
    public class LedTests
    {
        /// <summary>
        /// Starts a fresh world, plugs the model named invicta, and opens the pedal panel and then
        /// its LED tab, in that order. The assert fails early if the LED page did not appear, so
        /// later failures point at the feature itself.
        /// </summary>
        private static SimSportsPedal OpenLedPage()
        {
            World.Start();
            SimSportsPedal pedal = World.Plug("invicta");
            World.Type("click Pedal Button", "click LED Tab");
            Assert.NotNull(World.Find("LED Settings"));
            return pedal;
        }

        /// <summary>
        /// Reads the raw colour bytes the simulated device currently holds, as a tuple that can be
        /// compared with ==.
        /// </summary>
        private static (byte, byte, byte) Led(SimulatedPedal device)
        {
            return (device.Red, device.Green, device.Blue);
        }

        /// <summary>
        /// Compares only red, green and blue within 0.001 each, so alpha and float rounding from
        /// HSV conversion never fail a check.
        /// </summary>
        private static void Near(Color expected, Color actual)
        {
            Assert.True(Math.Abs(expected.r - actual.r) < 0.001f && Math.Abs(expected.g - actual.g) < 0.001f && Math.Abs(expected.b - actual.b) < 0.001f,
                "expected " + expected + ", got " + actual);
        }

        /// <summary>
        /// Checks only x and y of the world position, within 0.001; z is ignored.
        /// </summary>
        private static void Near(Vector2 expected, Vector3 actual)
        {
            Assert.True(Math.Abs(expected.x - actual.x) < 0.001f && Math.Abs(expected.y - actual.y) < 0.001f, "position " + actual);
        }

        [Fact]
        public void ColorWheelPicksHueByAngleAndSaturationByDistance()
        {
            OpenLedPage();
            LEDColorPickerHSV picker = World.Get<LEDColorPickerHSV>("Color Wheel");
            Transform marker = World.Find("Picker").transform;

            // The wheel (200 wide) is centred at 400,300: saturation runs from radius 10 to 100.
            World.Type("mouse 350 300", "click Color Wheel");
            // The click 50 left of the centre gives angle 270. Hue is 270/360 = 0.75. Saturation
            // is (50 - 10) / 90 = 40/90. The marker sits where the mouse was.
            Assert.Equal(270f, picker.angle, 3);
            Assert.Equal(40f / 90f, picker.saturationNormalized, 4);
            Near(Color.HSVToRGB(0.75f, 40f / 90f, 1f), picker.colorRGB);
            Near(new Vector2(350f, 300f), marker.position);

            // The click 500 from the centre is clamped to saturation 1. Its angle of 180 gives hue
            // 0.5, which is cyan. The marker is pulled back to the rim, 100 from the centre, at y
            // 200.
            World.Type("mouse 400 -200", "click Color Wheel");
            Assert.Equal(180f, picker.angle, 3);
            Assert.Equal(1f, picker.saturationNormalized, 4);
            Near(new Color(0f, 1f, 1f), picker.colorRGB);
            Near(new Vector2(400f, 200f), marker.position);

            // Brightness 0.5 halves every channel of the cyan: (0, 0.5, 0.5).
            World.Type("slider Brightness Slider 0.5");
            Near(new Color(0f, 0.5f, 0.5f), picker.colorRGB);
            // Black on the way keeps the hue and saturation of the picker.
            World.Type("slider Brightness Slider 0", "slider Brightness Slider 0.5");
            Near(new Color(0f, 0.5f, 0.5f), picker.colorRGB);

            // Setting hue 0.25 (angle 90), saturation 0.5 and value 0.8 from code places the
            // marker 10 + 0.5 * 90 = 55 to the right of the centre. The value 0.8 also moves the
            // brightness slider.
            picker.SetColorAndPickerPositionFromHSV(new Color(0.25f, 0.5f, 0.8f));
            Near(Color.HSVToRGB(0.25f, 0.5f, 0.8f), picker.colorRGB);
            Near(new Vector2(455f, 300f), marker.position);
            Assert.Equal(0.8f, World.Get<Slider>("Brightness Slider").value, 4);
            // Lets the one-frame render finish, so its static guard doesn't outlive the test.
            World.Until(() => World.Find("RTT Camera") == null);
        }

        [Fact]
        public void LedSwitchShowsOffForBlackAndThenBlocksTheControls()
        {
            SimSportsPedal pedal = OpenLedPage();
            CanvasGroup controls = World.Get<CanvasGroup>("LED Controls");
            Assert.NotNull(World.Find("LED On"));
            Assert.Null(World.Find("LED Off"));
            // At the start the LED is on, and the controls' CanvasGroup is disabled, so it neither
            // dims nor blocks them.
            Assert.False(controls.enabled);

            // An all-zero colour counts as off. The page is left and reopened so it shows the new
            // state.
            pedal.LedService.SetRGB(SystemColor.FromArgb(0, 0, 0));
            World.Settle(pedal);
            World.Type("click Settings Tab", "click LED Tab");
            Assert.NotNull(World.Find("LED Off"));
            Assert.Null(World.Find("LED On"));
            Assert.True(controls.enabled);
            Assert.False(controls.blocksRaycasts);
            // The enabled group stops pointer events, so the reset click is refused and preset 1
            // keeps its red.
            Assert.Contains("does not take pointer events", World.Type("click Reset Presets"));
            Assert.Equal(Color.red, World.Get<Image>("Preset 1").color);

            // The smallest non-black colour already counts as on. Blocking is lifted, and the
            // reset turns all three presets white.
            pedal.LedService.SetRGB(SystemColor.FromArgb(0, 0, 1));
            World.Settle(pedal);
            World.Type("click Settings Tab", "click LED Tab", "click Reset Presets");
            Assert.NotNull(World.Find("LED On"));
            Assert.True(controls.blocksRaycasts);
            foreach (string preset in new[] { "Preset 1", "Preset 2", "Preset 3" })
                Assert.Equal(Color.white, World.Get<Image>(preset).color);
        }

        [Fact]
        public void LedTesterCyclesTheDeviceLedUntilStopped()
        {
            SimSportsPedal pedal = OpenLedPage();
            SimulatedPedal device = World.Device("invicta");

            World.Type("click LED Test On");
            // The tester steps red, then green, then blue on the device, and the waits follow that
            // order.
            World.Until(() => Led(device) == (255, 0, 0));
            World.Until(() => Led(device) == (0, 255, 0));
            World.Until(() => Led(device) == (0, 0, 255));
            // Nothing queued or in flight, then red on the device: the stop comes before the next colour.
            World.Until(() => pedal.analogService.DAO.IsQueueEmptyAndTasksDone() && Led(device) == (255, 0, 0));
            World.Type("click LED Test Off");
            World.Settle(pedal);
            World.Type("frames 60");
            World.Settle(pedal);
            // Sixty more frames after the stop leave red on both the device and the app's copy, so
            // no cycle step runs late.
            Assert.Equal(((byte)255, (byte)0, (byte)0), Led(device));
            Assert.Equal(SystemColor.FromArgb(255, 0, 0), pedal.RGB);
        }
    }
}
