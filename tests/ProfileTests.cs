/*
 * Checks pedal profiles through the Profiles page: export to an XML file, and import into a pedal
 * of another class and of the same class. File paths are given to the file prompts through
 * Player.In, one line per prompt. Each test writes into a unique temporary file and deletes it in
 * finally. Brake calibration travels only between pedals of the same class. Deadzones, curves, the
 * curve flag and the LED colour are copied in any case.
 */
using System;
using System.IO;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using StandIn;
using StandIn.Hid;
using Xunit;

namespace Tests
{
    public class ProfileTests
    {
        [Fact]
        public void InvictaProfileExportedAndImportedIntoForteSkipsBrakeCalibration()
        {
            // A unique name, so runs cannot collide on the same temporary file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                World.Start();
                SimulatedPedal invicta = HidDevices.Plug("invicta");
                // Pairs of minimum and maximum deadzone per pin, in percent: pin 0 uses items 0
                // and 1, pin 1 items 2 and 3, pin 2 items 4 and 5.
                int[] deadzones = { 5, 10, 3, 7, 8, 4 };
                for (int pin = 0; pin < 3; pin++)
                {
                    invicta.Pins[pin].DeadzoneMinPercent = deadzones[pin * 2];
                    invicta.Pins[pin].DeadzoneMaxPercent = deadzones[pin * 2 + 1];
                    // Each pin's curve differs by the pin number, so a curve written to the wrong
                    // pin would fail the check.
                    invicta.Pins[pin].CurveOutputs = new byte[] { 0, 10, 30, (byte)(50 + pin), 75, 100 };
                    invicta.Pins[pin].CurveInputs = new byte[] { 0, 25, 45, 60, (byte)(85 + pin), 100 };
                }
                invicta.Pins[1].CurveActive = true;
                invicta.Pins[1].CalibrationMax = 4200;
                invicta.Red = 10;
                invicta.Green = 20;
                invicta.Blue = 30;
                OpenProfiles("invicta");

                Export(path);
                string xml = File.ReadAllText(path);
                Assert.Contains("<BrakeCalibrationMaximum>4200</BrakeCalibrationMaximum>", xml);
                Assert.Contains("<PedalClass>Invicta</PedalClass>", xml);

                World.Type("unplug invicta");
                World.Until(() => PedalDeviceHolder.instance.selectedPedal == null);
                SimSportsPedal pedal = OpenProfiles("forte");
                // The prompt reads the path of the file exported above.
                Player.In = new StringReader(path + "\n");
                World.Type("click Import Profile");
                World.Settle(pedal);

                SimulatedPedal forte = World.Device("forte");
                for (int pin = 0; pin < 3; pin++)
                {
                    Assert.Equal(deadzones[pin * 2], forte.Pins[pin].DeadzoneMinPercent);
                    Assert.Equal(deadzones[pin * 2 + 1], forte.Pins[pin].DeadzoneMaxPercent);
                    Assert.Equal(invicta.Pins[pin].CurveOutputs, forte.Pins[pin].CurveOutputs);
                    Assert.Equal(invicta.Pins[pin].CurveInputs, forte.Pins[pin].CurveInputs);
                    // After import the curve is expected active on every pin, not only on pin 1.
                    Assert.True(forte.Pins[pin].CurveActive);
                }
                // Forte is of another class, so the brake calibration is not imported and stays at
                // 4000.
                Assert.Equal(4000, forte.Pins[1].CalibrationMax);
                Assert.Equal((10, 20, 30), (forte.Red, forte.Green, forte.Blue));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ImportIntoSameClassSetsBrakeCalibrationCancelChangesNothingAndNoPedalExportsNothing()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                World.Start();
                HidDevices.Plug("invicta").Pins[1].CalibrationMax = 4200;
                OpenProfiles("invicta");
                Export(path);
                PedalImportExportTestScript profiles = World.Get<PedalImportExportTestScript>("Profiles");
                World.Type("unplug invicta");
                World.Until(() => PedalDeviceHolder.instance.selectedPedal == null);

                Player.In = new StringReader(missing + "\n");
                // With no pedal selected, export writes nothing even when given a path.
                profiles.OnExportClicked();
                Assert.False(File.Exists(missing));

                SimSportsPedal pedal = OpenProfiles("tellaza");
                SimulatedPedal tellaza = World.Device("tellaza");
                // An empty line cancels the prompt. The brake calibration stays 4000, and no
                // exception is logged.
                Player.In = new StringReader("\n");
                World.Type("click Import Profile");
                World.Settle(pedal);
                Assert.Equal(4000, tellaza.Pins[1].CalibrationMax);
                Assert.DoesNotContain("Exception", World.Log.ToString());

                Player.In = new StringReader(path + "\n");
                World.Type("click Open Profile File");
                // The picked path is shown after one frame.
                Player.Frame();
                Assert.Equal(path, World.Get<TMPro.TextMeshProUGUI>("Picked File").text);

                Player.In = new StringReader(path + "\n");
                World.Type("click Import Profile");
                World.Settle(pedal);
                // The tellaza pedal takes the brake calibration of 4200, because its class matches
                // the exported one.
                Assert.Equal(4200, tellaza.Pins[1].CalibrationMax);
            }
            finally
            {
                // Only the exported file is deleted, because the second path is never created.
                File.Delete(path);
            }
        }

        /// <summary>Plugs the model (if not plugged yet) and opens its Profiles page.</summary>
        private static SimSportsPedal OpenProfiles(string model)
        {
            // Plugging an already plugged model returns its existing pedal. The settle lets its
            // settings be read before the page opens.
            SimSportsPedal pedal = World.Plug(model);
            World.Settle(pedal);
            World.Type("click Pedal Button", "click Profiles Tab");
            return pedal;
        }

        private static void Export(string path)
        {
            Player.In = new StringReader(path + "\n");
            World.Type("click Export Profile");
            // The prompt gets the path, and the export must have written the file.
            Assert.True(File.Exists(path));
        }
    }
}
