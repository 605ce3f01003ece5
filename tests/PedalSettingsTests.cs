/*
 * Checks that each analog setting sent through the pedal's analog service reaches the simulated
 * device and is read back into AnalogSettings. The tests also check which property events are
 * raised and which out-of-range values are refused with an on-screen message. A new instance is
 * built for every test, so each one starts with a fresh world, a freshly plugged pedal and an
 * empty event list. Every check first waits with World.Settle, so the queued requests and their
 * readbacks have finished.
 */
using System.Collections.Concurrent;
using QuavaVex.Services;
using QuavaVex.Services.Analog;
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using StandIn.Hid;
using Xunit;

namespace Tests
{
    public class PedalSettingsTests
    {
        private SimSportsPedal pedal;
        private AnalogService analog;
        private SimulatedPedal device;
        /// <summary>
        /// Records the pedal's property-change events so a test can check afterwards which setting
        /// changes were reported.
        /// </summary>
        private readonly ConcurrentQueue<DevicePropertyEventArgs> events = new ConcurrentQueue<DevicePropertyEventArgs>();

        public PedalSettingsTests()
        {
            World.Start();
            pedal = World.Plug("invicta");
            analog = pedal.analogService;
            device = World.Device("invicta");
            pedal.propertyChangedEvent += (sender, args) =>
            {
                // Analog input events are left out, so only setting changes are recorded.
                if (args.property != DevicePropertyEventType.AnalogInput)
                    events.Enqueue(args);
            };
        }

        private void AssertEvent(DevicePropertyEventType property, int pin, object value)
        {
            // A null value matches an event of that property and pin with any value.
            Assert.Contains(events, e => e.property == property && e.pin == pin && (value == null || value.Equals(e.value)));
        }

        private AnalogPin Pin(int pin)
        {
            return pedal.AnalogSettings.AnalogPins[pin];
        }

        [Fact]
        public void CalibrationReachesTheDeviceAndOnlyConfirmedReadbacksAreKept()
        {
            analog.SetCalibrationMax(1, 4200);
            analog.SetCalibrationMin(1, 300);
            World.Settle(pedal);

            Assert.Equal((4200, 300), (device.Pins[1].CalibrationMax, device.Pins[1].CalibrationMin));
            // The calibrated range follows from the two bounds: 4200 - 300 = 3900.
            Assert.Equal((4200, 300, 3900), (Pin(1).CalibrationMax, Pin(1).CalibrationMin, Pin(1).CalibratedRange));
            AssertEvent(DevicePropertyEventType.CalibrationMax, 1, 4200);
            AssertEvent(DevicePropertyEventType.CalibrationMin, 1, 300);

            device.Pins[1].CalibrationMax = 4100;
            // Expecting 4000 while the device holds 4100 returns -1, and the stored value stays
            // 4200. Read again with no expected value, the device's 4100 is kept.
            Assert.Equal(-1, analog.GetCalibrationMax(1, true, 4000));
            World.Settle(pedal);
            Assert.Equal(4200, Pin(1).CalibrationMax);
            analog.GetCalibrationMax(1, true);
            World.Settle(pedal);
            Assert.Equal(4100, Pin(1).CalibrationMax);
        }

        [Fact]
        public void DeadzonesGoAsPercentOfTheRangeAndAbove45AreRefused()
        {
            // Sent in units of the range 2000: 40 % is 800.
            analog.SetDeadzoneMax(0, 40);
            analog.SetDeadzoneMin(0, 35);
            World.Settle(pedal);
            Assert.Equal((40, 35), (device.Pins[0].DeadzoneMaxPercent, device.Pins[0].DeadzoneMinPercent));
            // The stored units are the percent of the 2000 range: 40 % is 800 and 35 % is 700. The
            // events carry these units.
            Assert.Equal((800, 40, 700, 35), (Pin(0).DeadzoneMax, Pin(0).DeadzoneMaxPercent, Pin(0).DeadzoneMin, Pin(0).DeadzoneMinPercent));
            AssertEvent(DevicePropertyEventType.DeadzoneMax, 0, 800);
            AssertEvent(DevicePropertyEventType.DeadzoneMin, 0, 700);

            // Values above 45 are refused. Pin 0 keeps 40, pin 2 keeps 0, and a message for each
            // appears on screen.
            analog.SetDeadzoneMax(0, 46);
            analog.SetDeadzoneMin(2, 60);
            World.Settle(pedal);
            Assert.Equal((40, 0), (device.Pins[0].DeadzoneMaxPercent, device.Pins[2].DeadzoneMinPercent));
            World.Until(() => World.Screen().Contains("Deadzone max for Throttle too high: 46") && World.Screen().Contains("Deadzone min for Clutch too high: 60"));

            // One message; the deadzones are scaled by the new range 3600.
            analog.SetCalibrationsAndDeadzones(1, 4100, 500, 25, 20, true);
            World.Settle(pedal);
            SimulatedPedal.Pin brake = device.Pins[1];
            Assert.Equal((4100, 500, 25, 20, true), (brake.CalibrationMax, brake.CalibrationMin, brake.DeadzoneMaxPercent, brake.DeadzoneMinPercent, brake.CurveActive));
            Assert.Equal((4100, 500, 900, 720), (Pin(1).CalibrationMax, Pin(1).CalibrationMin, Pin(1).DeadzoneMax, Pin(1).DeadzoneMin));
            Assert.Equal((25, 20, true), (Pin(1).DeadzoneMaxPercent, Pin(1).DeadzoneMinPercent, Pin(1).ResponseCurveActive));
            AssertEvent(DevicePropertyEventType.CalibrationsAndDeadzones, 1, null);
        }

        [Fact]
        public void ResponseCurvePointsAreCheckedAndTheFullCurveReadBack()
        {
            // The arguments are pin, point index, output and then input. Row 0 of the stored curve
            // holds the outputs and row 1 the inputs.
            analog.SetResponseCurveValue(0, 2, 30, 45);
            World.Settle(pedal);
            Assert.Equal((30, 45), (device.Pins[0].CurveOutputs[2], device.Pins[0].CurveInputs[2]));
            Assert.Equal((30, 45), (Pin(0).ResponseCurve[0, 2], Pin(0).ResponseCurve[1, 2]));

            // The device is changed behind the app, then the same point is sent again. The device
            // keeps 33, so a value the app already holds is not resent.
            device.Pins[0].CurveOutputs[2] = 33;
            analog.SetResponseCurveValue(0, 2, 30, 45);
            // Output 101 and input -1 are both refused, so point 3 keeps its 60.
            analog.SetResponseCurveValue(0, 3, 101, 60);
            analog.SetResponseCurveValue(0, 3, 70, -1);
            World.Settle(pedal);
            Assert.Equal(new byte[] { 0, 20, 33, 60, 80, 100 }, device.Pins[0].CurveOutputs);
            World.Until(() => World.Screen().Contains("Incorrect response curve value for Throttle output: 101")
                && World.Screen().Contains("Incorrect response curve value for Throttle input: -1"));

            byte[,] curve = { { 0, 5, 15, 35, 65, 100 }, { 0, 30, 50, 70, 90, 100 } };
            analog.SetFullResponseCurve(2, curve);
            World.Settle(pedal);
            Assert.Equal(new byte[] { 0, 5, 15, 35, 65, 100 }, device.Pins[2].CurveOutputs);
            Assert.Equal(new byte[] { 0, 30, 50, 70, 90, 100 }, device.Pins[2].CurveInputs);
            // The whole curve, both rows, is read back equal to what was sent.
            Assert.Equal(curve, analog.GetResponseCurve(2));
            AssertEvent(DevicePropertyEventType.ResponseCurve, 2, null);
        }

        [Fact]
        public void CurveActiveStateIsKeptOnlyWhenTheDeviceReportsTheRequestedState()
        {
            analog.SetResponseCurveActiveState(1, true);
            World.Settle(pedal);
            Assert.True(device.Pins[1].CurveActive);
            Assert.True(analog.GetResponseCurveActiveState(1));
            AssertEvent(DevicePropertyEventType.ResponseCurveActive, 1, true);

            device.Pins[2].CurveActive = true;
            // The device reports true, but the app keeps false when asked with false as the second
            // argument. Asked with true, it takes the device's state.
            analog.GetResponseCurveActiveState(2, false, true);
            World.Settle(pedal);
            Assert.False(analog.GetResponseCurveActiveState(2));
            analog.GetResponseCurveActiveState(2, true, true);
            World.Settle(pedal);
            Assert.True(analog.GetResponseCurveActiveState(2));
        }

        [Fact]
        public void ModeSensitivityAndPadDataReachTheDevice()
        {
            // Mode starts at 1 for pin 1.
            Assert.Equal(1, analog.GetAnalogMode(1));
            analog.SetAnalogMode(1, 2);
            analog.SetAnalogSensitivity(30);
            analog.DisablePadDataWithAction();
            World.Settle(pedal);
            Assert.Equal((2, 30, false), (device.Pins[1].Mode, device.Sensitivity, device.PadData));
            Assert.Equal(2, analog.GetAnalogMode(1));

            analog.EnablePadDataWithAction();
            World.Settle(pedal);
            Assert.True(device.PadData);

            // Mode pins count from 1: pin 0 builds no packet, so nothing is sent.
            Assert.Empty(ErrorInformer.errors);
            Assert.Equal(-1, analog.GetAnalogMode(0));
            Assert.NotEmpty(ErrorInformer.errors);
        }
    }
}
