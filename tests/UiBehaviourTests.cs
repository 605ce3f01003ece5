/*
 * Drives the running UI through World, starting a fresh world for each test, typing scripted input
 * such as clicks, keys and frame counts, and asserting on found objects, component state and the
 * log. The tests cover notification and yes/no dialogs, the dialog text setters, the calibration
 * warning, image fades, toggled objects, Tab focus order and arrow-key movement. Text reads the
 * content of a named legacy Text component.
 */
using System.Threading;
using MenuHandling.DialogBoxes;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UiBehaviourTests
    {
        private static string Text(string name)
        {
            return World.Get<Text>(name).text;
        }

        [Fact]
        public void NotificationsShowOnTheMainThreadAndCloseAfterTheirTime()
        {
            World.Start();
            // Queues from a worker thread and joins it; the next assertion shows nothing is
            // spawned on that thread, and one frame later the main thread shows the notification.
            Thread other = new Thread(() => DialogBoxHandler.AddToNotificationQueue("Quick", 0.1f));
            other.Start();
            other.Join();
            Assert.Null(World.Find("Notification(Clone)"));
            World.Type("frames 1");
            Assert.Equal("Quick", Text("Notification Text"));
            // Six frames must outlast the 0.1 second lifetime given above.
            World.Type("frames 6");
            Assert.Null(World.Find("Notification(Clone)"));

            // Without a time the notification uses its template time, which the frames below show
            // ends after 140 frames and by 155.
            DialogBoxHandler.AddToNotificationQueue("Template time");
            World.Type("frames 140");
            Assert.Equal("Template time", Text("Notification Text"));
            World.Type("frames 15");
            Assert.Null(World.Find("Notification(Clone)"));

            DialogBoxHandler.AddToNotificationQueue("Closed early");
            // Clicking the close button ends the notification before its time runs out.
            World.Type("frames 1", "click Close Notification", "frames 1");
            Assert.Null(World.Find("Notification(Clone)"));
        }

        [Fact]
        public void UserAskYesRunsTheActionAndNoOnlyCloses()
        {
            World.Start();
            int yes = 0;
            // The action counts how often Yes fires; the second dialog checks that No closes it
            // without raising the count.
            DialogBoxHandler.instance.SpawnUserAskDialog("Sure?", "Go on", () => yes++);
            Assert.Equal("Sure?", Text("Ask Title"));
            Assert.Equal("Go on", Text("Ask Text"));
            World.Type("click Yes", "frames 1");
            Assert.Equal(1, yes);
            Assert.Null(World.Find("User Ask(Clone)"));

            DialogBoxHandler.instance.SpawnUserAskDialog("Sure?", "Go on", () => yes++);
            World.Type("click No", "frames 1");
            Assert.Equal(1, yes);
            Assert.Null(World.Find("User Ask(Clone)"));
        }

        [Fact]
        public void DialogSettersWarnWhenTheDialogLacksThatText()
        {
            World.Start();
            // A notification has no title, subtitle, dialog title or button texts, so each of
            // those setters should log a warning instead of failing.
            DialogBoxHandler.instance.SpawnNotificationDialog("Note", 1f);
            DialogBoxBehavior dialog = World.Get<DialogBoxBehavior>("Notification(Clone)");
            dialog.SetTitleText("Title");
            dialog.SetSubTitleText("Sub");
            dialog.SetDialogTitleText("Head");
            dialog.SetButtonOKText(new LocalizedString("Ok"));
            dialog.SetButtonCancelText(new LocalizedString("Cancel"));
            // Counts occurrences by splitting the log: n matches give n + 1 pieces, so three title
            // warnings come from the three title setters and two button warnings from the two
            // button setters.
            Assert.Equal(3, World.Log.ToString().Split("warning: Title text is null").Length - 1);
            Assert.Equal(2, World.Log.ToString().Split("warning: Button text is null").Length - 1);
            // The dialog text does exist on a notification and is replaced.
            dialog.SetDialogText("Changed");
            Assert.Equal("Changed", Text("Notification Text"));

            // The user ask dialog has Yes and No labels, so the button setters change them instead
            // of warning.
            DialogBoxHandler.instance.SpawnUserAskDialog("Sure?", "Go on", null);
            DialogBoxBehavior ask = World.Get<DialogBoxBehavior>("User Ask(Clone)");
            ask.SetButtonOKText(new LocalizedString("Do it"));
            ask.SetButtonCancelText(new LocalizedString("Leave it"));
            Assert.Equal("Do it", Text("Yes Label"));
            Assert.Equal("Leave it", Text("No Label"));
        }

        [Fact]
        public void CalibrationWarningShowsOrHidesItsBody()
        {
            World.Start();
            // Opens the pedal panel, where the calibration warning shows its title and body with
            // no bottom padding.
            World.Get<ContentPanelHandler>("Content").PanelActivate((int)ContentPanelType.DEVICEPEDAL);
            Assert.Equal("Calibrate your pedals", World.Get<TextMeshProUGUI>("Warning Title").text);
            Assert.Equal("Press each pedal fully once so its range is known.", World.Get<TextMeshProUGUI>("Warning Body").text);
            VerticalLayoutGroup layout = World.Get<VerticalLayoutGroup>("Calibration Warning");
            Assert.Equal(0, layout.padding.bottom);

            CalibrationWarningMessageHandler handler = layout.GetComponent<CalibrationWarningMessageHandler>();
            // Turning the object off and on reruns its enable-time setup with these settings: the
            // body is removed, bottom padding becomes 12, an empty title string keeps the current
            // title text and the message string is written to the message text.
            handler.textBodyObjectNeeded = false;
            handler.titleLocalizedString = new LocalizedString();
            handler.messageLocalizedString = new LocalizedString("Hidden");
            handler.titleText.text = "Kept";
            handler.gameObject.SetActive(false);
            handler.gameObject.SetActive(true);
            Assert.Null(World.Find("Warning Body"));
            Assert.Equal(12, layout.padding.bottom);
            Assert.Equal("Kept", handler.titleText.text);
            Assert.Equal("Hidden", handler.messageText.text);
        }

        [Fact]
        public void StartFadeFallsAndIsDestroyedAndAFadeInRises()
        {
            World.Start();
            Image start = World.Get<Image>("Start Fade");
            // The start fade's alpha must drop after one frame without yet reaching zero.
            float before = start.color.a;
            World.Type("frames 1");
            Assert.True(start.color.a < before && start.color.a > 0f);
            // Once the start fade's object is destroyed, its image is left fully transparent and
            // disabled.
            World.Until(() => World.Find("Start Fade") == null, 2);
            Assert.Equal(0f, start.color.a);
            Assert.False(start.enabled);

            // A fade-in added at runtime rises from transparent; after two frames of a 0.1 second
            // fade, alpha sits between 0.1 and 0.5.
            GameObject rising = new GameObject("Rising");
            FadeUpImage fade = rising.AddComponent<FadeUpImage>();
            fade.imageToFade = rising.AddComponent<Image>();
            fade.fadeType = FadeType.FadeIn;
            fade.fadeTime = 0.1f;
            World.Type("frames 2");
            Assert.InRange(fade.imageToFade.color.a, 0.1f, 0.5f);
            // SetFadeState(false) pauses the fade, so alpha stays the same over three frames; true
            // resumes it.
            fade.SetFadeState(false);
            float paused = fade.imageToFade.color.a;
            World.Type("frames 3");
            Assert.Equal(paused, fade.imageToFade.color.a);
            fade.SetFadeState(true);
            World.Type("frames 6");
            // Finishing disables the component but, unlike the start fade, keeps its object.
            Assert.Equal(1f, fade.imageToFade.color.a);
            Assert.False(fade.enabled);
            Assert.NotNull(World.Find("Rising"));
        }

        [Fact]
        public void ToggledObjectsFollowClicksBuildAndTheirButton()
        {
            World.Start();
            // Welcome Hint starts visible while Debug Info and Help Text start hidden.
            Assert.NotNull(World.Find("Welcome Hint"));
            Assert.Null(World.Find("Debug Info"));
            Assert.Null(World.Find("Help Text"));

            // The help button shows Help Text at once, after a frame the welcome hint is gone, and
            // a second click hides the text again.
            World.Type("click Help Button");
            Assert.NotNull(World.Find("Help Text"));
            World.Type("frames 1");
            Assert.Null(World.Find("Welcome Hint"));
            World.Type("click Help Button");
            Assert.Null(World.Find("Help Text"));

            GenericToggleGameobjects help = World.Get<GenericToggleGameobjects>("Help Toggle");
            // SetObjectStateInverse shows the objects for false and hides them for true.
            help.SetObjectStateInverse(false);
            Assert.NotNull(World.Find("Help Text"));
            help.SetObjectStateInverse(true);
            Assert.Null(World.Find("Help Text"));

            // Debug Info appears when set on, but the next frame hides it again.
            World.Get<GenericToggleGameobjects>("Debug Info Toggle").SetObjectState(true);
            Assert.NotNull(World.Find("Debug Info"));
            World.Type("frames 1");
            Assert.Null(World.Find("Debug Info"));
        }

        [Fact]
        public void TabMovesTheSelectionDownAndWraps()
        {
            World.Start();
            EventSystem events = World.Get<EventSystem>("EventSystem");
            // Name Field starts selected; Tab moves to Email Field and shows the editing text, and
            // from the last field it wraps back to Name Field.
            Assert.Equal("Name Field", events.currentSelectedGameObject.name);
            World.Type("key Tab", "frames 1");
            Assert.Equal("Email Field", events.currentSelectedGameObject.name);
            Assert.Contains("editing", World.Screen());
            World.Type("key Tab", "frames 1");
            Assert.Equal("Name Field", events.currentSelectedGameObject.name);
            // Other keys leave the selection where it is.
            World.Type("key A", "frames 1");
            Assert.Equal("Name Field", events.currentSelectedGameObject.name);
            // With nothing selected, Tab starts at the first field.
            World.Type("click Ninja", "key Tab", "frames 1");
            Assert.Equal("Name Field", events.currentSelectedGameObject.name);
        }

        [Fact]
        public void ArrowKeysMoveTheNinjaAndUpWins()
        {
            World.Start();
            Transform ninja = World.Find("Ninja").transform;
            // Each arrow press moves the ninja by 5 on y: up gives 5, and two downs give 0 then
            // -5.
            World.Type("key UpArrow", "frames 1");
            Assert.Equal(5f, ninja.position.y);
            World.Type("key DownArrow", "frames 1", "key DownArrow", "frames 1");
            Assert.Equal(-5f, ninja.position.y);
            // With both keys pressed in one frame only up applies, and only once: -5 + 5 = 0, and
            // the second frame adds nothing.
            World.Type("key UpArrow", "key DownArrow", "frames 1", "frames 1");
            Assert.Equal(0f, ninja.position.y);
        }
    }
}
