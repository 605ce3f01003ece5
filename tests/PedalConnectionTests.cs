/*
 * Checks how the app finds, reads, selects and drops simulated pedals. Values can be put into a
 * simulated device after it is plugged but before the app reads it; the tests then check that they
 * show up in the pedal's analog settings. They also check the parsed firmware date and update
 * state, and the pedal button and panel as pedals come and go. One test follows pedal input
 * through deadzone, response curve and window focus to the 3D model. Others cover a repeated
 * initialize, a replug within the same frame, and a request to a pedal that is gone. Several tests
 * wait on the update service or ErrorInformer, so they depend on that shared static state.
 */
using System;
using System.Drawing;
using Example;
using QuavaVex.Services;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.SimSportsDevices.Manager;
using StandIn.Hid;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PedalConnectionTests
    {
        /// <summary>
        /// Whether the side pedal button is clickable, which is how the tests see that a pedal is
        /// usable.
        /// </summary>
        private static bool PedalButtonOn => World.Get<Button>("Pedal Button").interactable;

        /// <summary>From the loading scene, whose update service gives the firmware check its server.</summary>
        private static void StartFromLoading()
        {
            World.Start(scene: Scenes.Loading);
            // The app version check also ends first, so it can't change the statics of a later test.
            World.Until(() => World.Find("Pedal Button") != null && SoftwareUpdateService.softwareUpdateState != UpdateState.Unknown);
        }

        [Fact]
        public void PluggedPedalIsReadThenEnablesThePedalMenu()
        {
            StartFromLoading();
            Assert.False(PedalButtonOn);
            // The plug command comes first, and the device values are set before the app reads
            // them. World.Plug then returns the pedal the app built for it.
            World.Type("plug invicta");
            SimulatedPedal device = World.Device("invicta");
            device.Pins[1].CurveActive = true;
            device.Pins[2].DeadzoneMaxPercent = 10;
            SimSportsPedal pedal = World.Plug("invicta");
            World.Until(() => World.Screen().Contains("Pedal connected"));

            Assert.IsType<SimSportsPedalInvicta>(pedal);
            Assert.True(PedalButtonOn);
            // The firmware string is the date and the time run together with no space.
            Assert.Equal("Mar 15 202410:30:00", pedal.GetFirmwareString());
            Assert.Equal(UpdateState.OutDated, pedal.firmWareUpdateState);
            Assert.Contains("New pedal update available.", World.Screen());
            Assert.True(pedal.ClutchConnected);
            var pins = pedal.AnalogSettings.AnalogPins;
            // Pin 0 keeps the default range of 1000 to 3000 and no deadzones. Pin 1 shows the
            // curve flag set on the device.
            Assert.Equal((3000, 1000, 0, 0), (pins[0].CalibrationMax, pins[0].CalibrationMin, pins[0].DeadzoneMax, pins[0].DeadzoneMinPercent));
            Assert.Equal((4000, 500, true), (pins[1].CalibrationMax, pins[1].CalibrationMin, pins[1].ResponseCurveActive));
            // Pin 2's 10 % deadzone becomes 200 units, which is 10 % of a 2000 range.
            Assert.Equal((200, 10), (pins[2].DeadzoneMax, pins[2].DeadzoneMaxPercent));
            // The default curve is linear: the output row and the input row are the same six
            // points.
            Assert.Equal(new byte[,] { { 0, 20, 40, 60, 80, 100 }, { 0, 20, 40, 60, 80, 100 } }, pins[2].ResponseCurve);
            Assert.Equal(Color.FromArgb(255, 57, 0), pedal.RGB);
        }

        [Fact]
        public void NewerFirmwareIsUpToDateWithoutNotice()
        {
            StartFromLoading();
            World.Type("plug forte");
            // The day is padded with a space, as in the date format the firmware string uses.
            World.Device("forte").Firmware = "Jul  1 202612:00:00";
            SimSportsPedal pedal = World.Plug("forte");
            World.Until(() => World.Screen().Contains("Pedal connected"));

            Assert.IsType<SimSportsPedalForte>(pedal);
            Assert.Equal(new DateTime(2026, 7, 1, 12, 0, 0), pedal.firmwareVersion.date);
            Assert.Equal(UpdateState.UpToDate, pedal.firmWareUpdateState);
            Assert.DoesNotContain("update available", World.Screen());
        }

        [Fact]
        public void UnpluggingTheLastPedalClosesThePedalPanel()
        {
            World.Start();
            World.Type("plug invicta", "plug tellaza");
            // Waits until both pedals are registered and the button is enabled. The second model
            // builds a pedal of its own class.
            World.Until(() => GlobalDeviceManager.GetAllDevicesOfType<SimSportsPedal>().Count == 2 && PedalButtonOn);
            Assert.Contains(GlobalDeviceManager.GetAllDevicesOfType<SimSportsPedal>(), p => p.GetType() == typeof(SimSportsPedalTellazaInvicta));
            World.Type("click Pedal Button");
            Assert.NotNull(World.Find("Pedal Panel"));

            // With one pedal left, the button and panel stay, and the selection moves to the
            // remaining pedal.
            World.Type("unplug tellaza");
            World.Until(() => GlobalDeviceManager.GetAllDevicesOfType<SimSportsPedal>().Count == 1);
            World.Type("frames 2");
            Assert.True(PedalButtonOn);
            Assert.NotNull(World.Find("Pedal Panel"));
            Assert.IsType<SimSportsPedalInvicta>(PedalDeviceHolder.instance.selectedPedal);

            // Removing the last pedal closes the panel and disables the button. It also removes
            // any tooltip and clears the selection.
            World.Type("unplug invicta");
            World.Until(() => World.Find("Pedal Panel") == null);
            Assert.False(PedalButtonOn);
            Assert.Null(World.Find("Tooltip"));
            Assert.Null(PedalDeviceHolder.instance.selectedPedal);
        }

        [Fact]
        public void PedalInputMovesTheModelByDeadzoneOrCurveOutputWhileFocused()
        {
            World.Start();
            SimSportsPedal pedal = World.Plug("invicta");
            World.Type("click Pedal Button");
            ModelHandlerPedals model = World.Get<ModelHandlerPedals>("Pedal Model");
            // A 10 % minimum deadzone on the throttle only.
            pedal.analogService.SetDeadzoneMin(0, 10);
            World.Settle(pedal);

            // Throttle half way through 1000..3000 is 4/9 past a 10 % deadzone; brake half way, no deadzone.
            World.Type("pedal 0 2000", "pedal 1 2250");
            // Throttle 2000 is 50 % of 1000 to 3000, and (50 - 10) / 90 = 4/9 after the deadzone.
            // Brake 2250 is (2250 - 500) / 3500 = 50 % of its range. Full travel is -10 on y, so
            // these become -40/9 and -5.
            World.Until(() => Near(model.throttle.localPosition.y, -40f / 9f) && Near(model.brake.localPosition.y, -5f));
            Assert.Equal(-2f, model.throttle.localPosition.x);

            // Curve 40->20, 60->30 on the throttle only: 44.4 % in gives 22.2 % out.
            pedal.analogService.SetFullResponseCurve(0, new byte[,] { { 0, 10, 20, 30, 40, 100 }, { 0, 20, 40, 60, 80, 100 } });
            pedal.analogService.SetResponseCurveActiveState(0, true);
            World.Settle(pedal);
            World.Until(() => Near(model.throttle.localPosition.y, -20f / 9f));
            Assert.True(Near(model.brake.localPosition.y, -5f));

            // While the window is unfocused, input is not applied to the model. After focus
            // returns, full throttle maps to 100 % out and -10.
            World.Type("focus false", "pedal 0 3000", "frames 5");
            Assert.True(Near(model.throttle.localPosition.y, -20f / 9f));
            World.Type("focus true");
            World.Until(() => Near(model.throttle.localPosition.y, -10f));

            // Switched off and on again, the services poll again.
            UnityEngine.GameObject services = World.Find("Pedal Services");
            services.SetActive(false);
            services.SetActive(true);
            World.Type("pedal 0 2000");
            World.Until(() => Near(model.throttle.localPosition.y, -20f / 9f));

            // The request carries the input mode; the device answers only mode 3.
            Assert.Equal(new byte[64], pedal.analogService.GetDeviceInput(2));
        }

        [Fact]
        public void RunInitializeIsReportedAndReadsThePedalAgain()
        {
            World.Start();
            SimSportsPedal pedal = World.Plug("invicta");
            World.Device("invicta").Pins[0].CalibrationMax = 2500;

            pedal.RunInitialize();

            Assert.Contains("Initialize called on Invicta Pedals from outside of constructor!", ErrorInformer.errors);
            World.Until(() => pedal.AnalogSettings.AnalogPins[0].CalibrationMax == 2500);
            World.Until(() => !pedal.initializingCurrently);

            // Still connected, selected and answering: the brake reaches the model.
            World.Type("click Pedal Button", "pedal 1 2250");
            ModelHandlerPedals model = World.Get<ModelHandlerPedals>("Pedal Model");
            World.Until(() => Near(model.brake.localPosition.y, -5f));
            Assert.Equal(new[] { pedal }, GlobalDeviceManager.GetAllDevicesOfType<SimSportsPedal>());
            Assert.Single(ErrorInformer.errors);
        }

        [Fact]
        public void ReplugWithoutFramesBetweenConnectsTheNewPedal()
        {
            World.Start();
            SimSportsPedal old = World.Plug("invicta");
            World.Type("unplug invicta", "plug invicta");
            World.Until(() => PedalDeviceHolder.instance.selectedPedal != old && PedalDeviceHolder.instance.selectedPedal?.initialized == true);

            World.Type("click Pedal Button", "pedal 1 2250");
            ModelHandlerPedals model = World.Get<ModelHandlerPedals>("Pedal Model");
            World.Until(() => Near(model.brake.localPosition.y, -5f));
            Assert.Single(GlobalDeviceManager.GetAllDevicesOfType<SimSportsPedal>());
        }

        [Fact]
        public void RequestToAnUnpluggedPedalGivesAZeroedReplyAndAnError()
        {
            World.Start();
            SimSportsPedal pedal = World.Plug("invicta");
            Assert.Empty(ErrorInformer.errors);
            World.Type("unplug invicta");

            // The reply is 64 zero bytes, and an error is recorded.
            Assert.Equal(new byte[64], pedal.analogService.GetDeviceInput(3));
            Assert.NotEmpty(ErrorInformer.errors);
        }

        /// <summary>
        /// Model positions are compared within 0.01, enough for thirds and ninths.
        /// </summary>
        private static bool Near(float actual, float expected)
        {
            return Math.Abs(actual - expected) < 0.01f;
        }
    }
}
