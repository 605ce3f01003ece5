/*
 * Checks the main menu through the simulated world. The tests cover side buttons opening the pedal
 * panel, tabs swapping pages, and a selected-tab marker. They check which button colours go with
 * the unplugged, enabled, hovered, selected and disabled states. They check that a reopened pedal
 * panel starts over at its settings tab with the model reset. Colours are compared through their
 * printed form, and the hover, press and disable colours of the help button are caught with a
 * pointer-down probe. The last test covers the colour entries themselves: they refuse to apply
 * without their graphic or without the shared style instance, and they leave the graphic untouched
 * when they refuse.
 */
using QuavaVex.SimSportsDevices;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The reference colours of the style palette, as the tests expect them on the buttons.
        /// </summary>
        private static readonly Color Primary = new Color(1f, 0.22f, 0f), Secondary = new Color(0.25f, 0.25f, 0.25f),
            Accent = new Color(0f, 0.6f, 1f), Disabled = new Color(0.5f, 0.5f, 0.5f), White = new Color(1f, 1f, 1f);

        /// <summary>
        /// Compares printed colours rather than floats, so tiny differences below the printed
        /// precision don't fail a check.
        /// </summary>
        private static void Shows(Color expected, string name)
        {
            Assert.Equal(expected.ToString(), World.Get<Graphic>(name).color.ToString());
        }

        /// <summary>
        /// The selected marker is parented to the active tab, so the name of its parent tells which
        /// tab is marked.
        /// </summary>
        private static string MarkedTab()
        {
            return World.Find("Selected Marker").transform.parent.gameObject.name;
        }

        [Fact]
        public void PedalButtonOpensThePedalPanelAndTabsSwapPages()
        {
            World.Start();
            World.Plug("invicta");
            VideoPlayer video = World.Get<VideoPlayer>("Background Video");
            // The background video plays only while no content panel is open.
            Assert.True(video.isPlaying);

            World.Type("click Pedal Button");
            Assert.NotNull(World.Find("Pedal Settings"));
            Assert.Null(World.Find("LED Settings"));
            // Opening the panel always lands on the settings tab, and the button then takes the
            // selected colour.
            Assert.Equal("Settings Tab", MarkedTab());
            Shows(Primary, "Pedal Button");
            Assert.False(video.isPlaying);

            World.Type("click LED Tab");
            Assert.Null(World.Find("Pedal Settings"));
            Assert.NotNull(World.Find("LED Settings"));
            Assert.Equal("LED Tab", MarkedTab());
            // Clicking the pedal button again keeps the open panel on its LED page rather than
            // resetting it.
            World.Type("click Pedal Button");
            Assert.NotNull(World.Find("LED Settings"));

            ContentPanelHandler content = World.Get<ContentPanelHandler>("Content");
            // Closing all panels resumes the video and leaves no current panel, shown as -1.
            content.PanelDeactivateAll();
            Assert.Null(World.Find("Pedal Panel"));
            Assert.True(video.isPlaying);
            Assert.Equal(-1, content.CurrentPanel);
        }

        [Fact]
        public void SideButtonColoursFollowActiveSelectedAndHover()
        {
            World.Start();
            // Before any pedal is plugged the button is disabled. Plugging one turns it to the
            // normal secondary colour.
            Shows(Disabled, "Pedal Button");
            World.Plug("invicta");
            Shows(Secondary, "Pedal Button");
            World.Type("hover Pedal Button");
            Shows(Accent, "Pedal Button");
            World.Type("leave Pedal Button");
            Shows(Secondary, "Pedal Button");

            // Once the button is selected, hover still shows the accent colour. Leaving goes back
            // to primary rather than secondary.
            World.Type("click Pedal Button", "hover Pedal Button");
            Shows(Accent, "Pedal Button");
            World.Type("leave Pedal Button");
            Shows(Primary, "Pedal Button");
            LeftPanelButton pedalButton = World.Get<LeftPanelButton>("Pedal Button");
            // With toggling off, the button no longer keeps its selected colour after the pointer
            // leaves.
            pedalButton.toggleButton = false;
            World.Type("hover Pedal Button", "leave Pedal Button");
            Shows(Secondary, "Pedal Button");

            // The wheelbase has no device plugged, so its button stays disabled and a click opens
            // nothing.
            World.Type("hover Wheelbase Button", "click Wheelbase Button");
            Shows(Disabled, "Wheelbase Button");
            Assert.Null(World.Find("Wheelbase Panel"));

            LeftPanelHandler left = World.Get<LeftPanelHandler>("Left Panel");
            pedalButton.toggleButton = true;
            // Deactivating and reactivating the device type drops the earlier selection. The
            // button comes back as secondary, not primary.
            left.DeviceDeactivate(SimDeviceType.Pedal);
            Shows(Disabled, "Pedal Button");
            left.DeviceActivate(SimDeviceType.Pedal);
            World.Type("hover Pedal Button", "leave Pedal Button");
            Shows(Secondary, "Pedal Button");
        }

        [Fact]
        public void ReopenedPedalPanelStartsOverWithTheModelAtBase()
        {
            World.Start();
            ContentPanelHandler content = World.Get<ContentPanelHandler>("Content");
            // Opens the pedal panel directly by its index, with no pedal plugged.
            content.PanelActivate((int)ContentPanelType.DEVICEPEDAL);
            World.Type("click Trainer Tab");
            ModelHandlerPedals model = World.Get<ModelHandlerPedals>("Pedal Model");
            // Scale 1 moves the brake to its full travel of -10 on y.
            model.SetPedalAnimationScale(1f, PedalPin.Brake);
            Assert.Equal(-10f, model.brake.localPosition.y);
            model.gameObject.SetActive(false);

            // Reopening shows the settings page again and hides the trainer. It also reactivates
            // the model and resets the brake to 0.
            content.PanelDeactivateAll();
            content.PanelActivate((int)ContentPanelType.DEVICEPEDAL);
            Assert.NotNull(World.Find("Pedal Settings"));
            Assert.Null(World.Find("Brake Trainer"));
            Assert.Equal("Settings Tab", MarkedTab());
            Assert.NotNull(World.Find("Pedal Model"));
            Assert.Equal(0f, model.brake.localPosition.y);

            World.Type("click Settings Tab");
            // Re-enabling the current panel reads the warning title again, so a changed localized
            // string shows without reopening the panel.
            World.Get<CalibrationWarningMessageHandler>("Calibration Warning").titleLocalizedString = new LocalizedString("Again");
            World.Get<ContentPanelPedalsHandler>("Pedal Panel").ReenableCurrentPanel();
            Assert.Equal("Again", World.Get<TextMeshProUGUI>("Warning Title").text);
        }

        [Fact]
        public void HelpButtonColoursFollowThePointerAndInteractable()
        {
            World.Start();
            Color pressed = Color.clear;
            // Adds a pointer-down listener that records the button colour at the moment of the
            // press, since the press colour is gone once the click ends.
            EventTrigger.Entry probe = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            probe.callback.AddListener(data => pressed = World.Get<Image>("Help Button").color);
            World.Get<EventTrigger>("Help Button").triggers.Add(probe);
            Color highlighted = new Color(0.35f, 0.35f, 0.35f);

            Shows(Secondary, "Help Button");
            World.Type("hover Help Button", "frames 1");
            // The hover colour is applied after a frame, and the label stays white.
            Shows(highlighted, "Help Button");
            Shows(White, "Help Button Label");
            World.Type("click Help Button");
            // The press colour matches a primary colour with a dark offset, the same value the
            // entry test below produces. After the click the pointer is still over the button, so
            // it returns to the hover colour.
            Assert.Equal(new Color(0.9f, 0.12f, 0f).ToString(), pressed.ToString());
            Shows(highlighted, "Help Button");
            World.Type("leave Help Button");
            Shows(Secondary, "Help Button");

            ButtonColorHandler colors = World.Get<ButtonColorHandler>("Help Button");
            // Making the button non-interactable keeps its current colour until frames pass. After
            // that, hover and click both show the disabled colour on the button and its label.
            colors.SetButtonInteractable(false);
            Shows(Secondary, "Help Button");
            World.Type("frames 1", "hover Help Button", "click Help Button");
            Shows(Disabled, "Help Button");
            Shows(Disabled, "Help Button Label");
            Assert.NotNull(World.Find("Help Text"));
            // Restored interactability shows secondary and a white label again after one frame.
            colors.SetButtonInteractable(true);
            World.Type("frames 1");
            Shows(Secondary, "Help Button");
            Shows(White, "Help Button Label");
        }

        [Fact]
        public void ColourEntriesNeedTheirGraphicAndTheStyles()
        {
            World.Start();
            TextMeshProUGUI label = new GameObject("Label").AddComponent<TextMeshProUGUI>();
            ButtonColorTextMesh entry = new ButtonColorTextMesh { colorPressed = ColorStyleNames.Primary, colorPressedOffset = ColorStyleOffsets.Dark };
            // Without its text mesh the entry applies nothing and returns false. An image entry
            // with no image does the same.
            Assert.False(entry.ApplyColor(ButtonState.PRESSED));
            Assert.False(new ButtonColorImage().ApplyColor(ButtonState.NORMAL));
            entry.textMesh = label;
            Assert.True(entry.ApplyColor(ButtonState.PRESSED));
            Assert.Equal(new Color(0.9f, 0.12f, 0f).ToString(), label.color.ToString());

            ColorStyleUtil styles = ColorStyleUtil.instance;
            // With the shared style instance cleared, both entries refuse to apply. The image
            // keeps its red and the label keeps its pressed colour.
            ColorStyleUtil.instance = null;
            Image image = label.gameObject.AddComponent<Image>();
            image.color = Color.red;
            Assert.False(new ButtonColorImage { image = image }.ApplyColor(ButtonState.DISABLED));
            Assert.False(entry.ApplyColor(ButtonState.NORMAL));
            // The instance is put back before the asserts, so a failing assert cannot leave the
            // static cleared for later tests.
            ColorStyleUtil.instance = styles;
            Assert.Equal(Color.red, image.color);
            Assert.Equal(new Color(0.9f, 0.12f, 0f).ToString(), label.color.ToString());
        }
    }
}
