/*
 * Builds the app's loading and main scenes in code. Register maps each scene name to a builder. A
 * builder creates GameObjects with Obj, adds components with Add, and sets their public fields, or
 * private serialized ones through Serialize, so each script finds its references already filled.
 * BuildMain creates objects in the order their references are needed and keeps shared ones in
 * locals, such as the device holder, the content panel handler and the pedal model, then passes
 * them to the page builders. Every labelled button comes from LabeledButton; ColoredButton and
 * SideButton add colour styling on top. Nothing is kept between builds, so each call creates a
 * fresh set of objects.
 */
using System.Collections.Generic;
using System.Reflection;
using MenuHandling.DialogBoxes;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.SimSportsDevices;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.SimSportsDevices.Manager;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    /// <summary>
    /// The app's two scenes, built in code as the engine would load them from scene files: the loading scene
    /// (BootUpUI, SoftwareUpdateService) and the main scene with every other script of the app placed once and
    /// wired as its code expects. Blank images stand in for art.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The same constants key the builders in Register and fill BootUpUI's two scene-name
        /// fields, so the names handed around always match the registered ones.
        /// </summary>
        public const string Loading = "Loading";
        public const string Main = "Main";

        /// <summary>
        /// Registers one builder per scene name. BuildMain takes no argument and is passed as a
        /// method group. The loading builder needs the update URL, so a lambda captures
        /// updateServerUrl and passes it in whenever that scene is built.
        /// </summary>
        public static void Register(string updateServerUrl)
        {
            Player.RegisterScene(Loading, () => BuildLoading(updateServerUrl));
            Player.RegisterScene(Main, BuildMain);
        }

        private static void BuildLoading(string updateServerUrl)
        {
            // BootUpUI receives both scene names. It, the update service and the loading label all
            // sit at the scene root, since none of them is given a parent.
            BootUpUI bootUp = Add<BootUpUI>(Obj("Boot"));
            bootUp.mainSceneName = Main;
            bootUp.loadingSceneName = Loading;
            Add<SoftwareUpdateService>(Obj("Software Update Service")).serverBaseUrl = updateServerUrl;
            Label("Loading Text", null, "Loading...");
        }

        private static void BuildMain()
        {
            // Kept in a local so the contact form near the end can make the name field the first
            // selected object.
            EventSystem eventSystem = Add<EventSystem>(Obj("EventSystem"));

            // The managers share one root object. FPSTarget is later given to GraphicsOptimization
            // and PedalLEDController to the profiles page, so both are held in locals.
            GameObject managers = Obj("Managers");
            Add<GlobalDeviceManager>(managers);
            Add<ColorStyleUtil>(managers);
            FPSTarget fpsTarget = Add<FPSTarget>(managers);
            PedalLEDController pedalLedController = Add<PedalLEDController>(managers);
            Add<PedalCalibrationController>(managers);

            GameObject pedalServices = Obj("Pedal Services");
            // The device holder is passed on to the firmware button's listener and to the LED
            // tester. The input service is given the polling service that sits on the same object.
            PedalDeviceHolder deviceHolder = Add<PedalDeviceHolder>(pedalServices);
            PollingAndLoggingService polling = Add<PollingAndLoggingService>(pedalServices);
            Add<PedalInputService>(pedalServices).pollingAndLoggingService = polling;

            GameObject video = Obj("Background Video");
            VideoPlayer videoPlayer = Add<VideoPlayer>(video);
            // The same VideoPlayer instance is later handed to GraphicsOptimization, so both
            // scripts act on one player.
            Add<VideoPlayerUtil>(video).videoPlayer = videoPlayer;

            GameObject rttCamera = Obj("RTT Camera");
            GameObject rttEffects = Obj("RTT Effects");
            // The camera and effects objects are deactivated before RTT3DCameraUtil receives them.
            // The single object in RTT3DLayers also starts inactive.
            rttCamera.SetActive(false);
            rttEffects.SetActive(false);
            RTT3DCameraUtil rtt = Add<RTT3DCameraUtil>(Obj("RTT Camera Util"));
            rtt.RTT3DCamera = rttCamera;
            rtt.RTT3DCameraEffects = rttEffects;
            GameObject rttLayer = Obj("RTT Layer");
            rttLayer.SetActive(false);
            rtt.RTT3DLayers = new[] { rttLayer };

            GameObject canvas = Obj("Canvas");
            // Every UI object below is parented under this canvas, either directly or through a
            // panel.
            Add<Canvas>(canvas);

            // Side menu
            GameObject leftPanel = Obj("Left Panel", canvas);
            LeftPanelHandler leftPanelHandler = Add<LeftPanelHandler>(leftPanel);
            GameObject contentObject = Obj("Content", canvas);
            ContentPanelHandler contentPanelHandler = Add<ContentPanelHandler>(contentObject);
            // The two handlers are cross-wired. The content handler holds the left panel handler,
            // and each side button reaches the content handler through the click listener that
            // SideButton adds.
            contentPanelHandler.leftPanelHandler = leftPanelHandler;
            // There is one button per device type. Clicking Pedals calls PanelActivate with
            // (int)ContentPanelType.DEVICEPEDAL, which matches the panelType of the first
            // activateableObjects entry below.
            leftPanelHandler.leftPanelButtons = new[]
            {
                SideButton("Pedal Button", leftPanel, "Pedals", SimDeviceType.Pedal, ContentPanelType.DEVICEPEDAL, contentPanelHandler),
                SideButton("Wheelbase Button", leftPanel, "Wheelbase", SimDeviceType.Wheelbase, ContentPanelType.DEVICEWHEELBASE, contentPanelHandler)
            };

            // Pedal page
            GameObject pedalPanel = Obj("Pedal Panel", contentObject);
            GameObject pedalMenu = Obj("Pedal Menu", pedalPanel);
            // The menu handler sits on the tab strip. Its menuEntries are filled only after the
            // loop below has created one marker per tab.
            PanelMenuHandler pedalMenuHandler = Add<PanelMenuHandler>(pedalMenu);
            GameObject settingsPage = Obj("Pedal Settings", pedalPanel);
            GameObject ledPage = Obj("LED Settings", pedalPanel);
            GameObject profilesPage = Obj("Profiles", pedalPanel);
            GameObject trainerPage = Obj("Brake Trainer", pedalPanel);
            // This order is the tab order: tab i selects pages[i], so Settings is 0, LED 1,
            // Profiles 2 and Brake trainer 3. tabNames and tabLabels below must keep the same
            // order and length.
            GameObject[] pages = { settingsPage, ledPage, profilesPage, trainerPage };

            GameObject model = Obj("Pedal Model", pedalPanel);
            ModelHandlerPedals modelHandler = Add<ModelHandlerPedals>(model);
            // The three pedal transforms are children of the model, spaced 2 units apart on x (-2,
            // 0 and 2), with the brake at the model's origin. travel is set to (0, -10, 0).
            modelHandler.throttle = Obj("Throttle Pedal", model, new Vector3(-2f, 0f, 0f)).transform;
            modelHandler.brake = Obj("Brake Pedal", model, new Vector3(0f, 0f, 0f)).transform;
            modelHandler.clutch = Obj("Clutch Pedal", model, new Vector3(2f, 0f, 0f)).transform;
            modelHandler.travel = new Vector3(0f, -10f, 0f);

            // DevicePanelHandler and ContentPanelPedalsHandler both sit on the pedal panel and
            // receive the same pages array object, so a change made through one is seen by the
            // other.
            DevicePanelHandler devicePanelHandler = Add<DevicePanelHandler>(pedalPanel);
            // settingsPage is also pages[0], so the default submenu and tab 0 are the same page.
            devicePanelHandler.defaultSubMenu = settingsPage;
            devicePanelHandler.subMenus = pages;
            ContentPanelPedalsHandler pedalsHandler = Add<ContentPanelPedalsHandler>(pedalPanel);
            pedalsHandler.modelHandlerPedals = modelHandler;
            pedalsHandler.panels = pages;
            // The model is also listed in GraphicsOptimization's objectsToDisable, so two scripts
            // hold a reference to the same model object.
            pedalsHandler.objectsToEnableOnEnable = new[] { model };
            pedalsHandler.isPedals = true;

            string[] tabNames = { "Settings Tab", "LED Tab", "Profiles Tab", "Trainer Tab" };
            string[] tabLabels = { "Settings", "LED", "Profiles", "Brake trainer" };
            // There is one marker slot per tab, filled inside the loop at that tab's index.
            GameObject[] markers = new GameObject[tabNames.Length];
            for (int i = 0; i < tabNames.Length; i++)
            {
                // index copies the loop variable. A C# for loop shares one i across all
                // iterations, so lambdas that captured i would all see its final value 4 and call
                // SelectPanel(4) from every tab.
                int index = i;
                Button tab = ColoredButton(tabNames[i], pedalMenu, tabLabels[i]);
                // Listeners run in the order they were added, so the panel is selected before the
                // menu marks the tab. For the Trainer tab, both calls receive 3.
                tab.onClick.AddListener(() => pedalsHandler.SelectPanel(index));
                tab.onClick.AddListener(() => pedalMenuHandler.SetPanelMenuButtonActive(index));
                // Each marker is a child label of its tab. markers[i] lines up with tab i, which
                // is the index SetPanelMenuButtonActive receives.
                markers[i] = Label("Selected Marker", tab.gameObject, ">");
            }
            pedalMenuHandler.menuEntries = markers;

            // One animator is created per pedal under the settings page and named from the enum
            // value, so PedalPin.Brake gives "Brake Animator". All three share the one
            // ModelHandlerPedals.
            foreach (PedalPin pin in new[] { PedalPin.Throttle, PedalPin.Brake, PedalPin.Clutch })
            {
                GenericAnimatePedal animate = Add<GenericAnimatePedal>(Obj(pin + " Animator", settingsPage));
                animate.pedalPin = pin;
                animate.modelHandlerPedals = modelHandler;
            }
            BuildCalibrationWarning(settingsPage);
            // The null-conditional call makes the click do nothing while
            // deviceHolder.selectedPedal is null. The pedal is looked up when the button is
            // clicked, not when it is built.
            ColoredButton("Update Firmware", settingsPage, "Update firmware").onClick.AddListener(() => deviceHolder.selectedPedal?.UpdateFirmware());
            // The page builders receive the shared device holder and LED controller from the
            // locals above rather than creating their own.
            BuildLedPage(ledPage, deviceHolder);
            BuildProfilesPage(profilesPage, pedalLedController);
            BuildTrainerPage(trainerPage);

            GameObject wheelbasePanel = Obj("Wheelbase Panel", contentObject);
            Label("Wheelbase Text", wheelbasePanel, "Wheelbase settings");

            // Each entry pairs a ContentPanelType with the objects to show for it. The pedal entry
            // also names the pedal menu handler, while the wheelbase entry has no menu handler and
            // sets disableMenuHandler instead.
            contentPanelHandler.activateableObjects = new[]
            {
                new ContentPanelActivatableObjectArray { panelType = ContentPanelType.DEVICEPEDAL, panelMenuHandler = pedalMenuHandler, ObjectsToActivate = new[] { pedalPanel } },
                new ContentPanelActivatableObjectArray { panelType = ContentPanelType.DEVICEWHEELBASE, disableMenuHandler = true, ObjectsToActivate = new[] { wheelbasePanel } }
            };

            GameObject tooltip = Label("Tooltip", canvas, "Press a pedal to see it move");
            // The holder is given the tooltip label, which is created first as a separate object
            // on the canvas.
            Add<ToolTipHolder>(Obj("Tooltip Holder", canvas)).tooltip = tooltip;

            // IsDeviceConnected is given the same left panel and content handlers that the side
            // buttons use.
            IsDeviceConnected isDeviceConnected = Add<IsDeviceConnected>(Obj("Device Connection", canvas));
            isDeviceConnected.leftPanelHandler = leftPanelHandler;
            isDeviceConnected.contentPanelHandler = contentPanelHandler;

            BuildUpdateButton(canvas);
            BuildDialogs(canvas);

            // Focus handling and small behaviours
            GameObject inactiveFade = Obj("Inactive Fade", canvas);
            // Black at alpha 0.5. This half-transparent overlay is what GraphicsOptimization
            // receives as inactiveFade.
            Add<Image>(inactiveFade).color = new Color(0f, 0f, 0f, 0.5f);
            // GraphicsOptimization gets the frame-rate script, the pedal model, the background
            // video player and the overlay built just above.
            GraphicsOptimization graphics = Add<GraphicsOptimization>(Obj("Graphics Optimization"));
            graphics.fpsTargetScript = fpsTarget;
            graphics.objectsToDisable = new[] { model };
            graphics.videoPlayer = videoPlayer;
            graphics.inactiveFade = inactiveFade;

            GameObject startFade = Obj("Start Fade", canvas);
            FadeUpImage fade = Add<FadeUpImage>(startFade);
            // The Image is added to the same object as FadeUpImage and set to opaque black.
            // fadeType FadeOut, fadeTime 1 and destroyOnFinish complete the setup.
            fade.imageToFade = Add<Image>(startFade);
            fade.imageToFade.color = Color.black;
            fade.fadeType = FadeType.FadeOut;
            fade.fadeTime = 1f;
            fade.destroyOnFinish = true;

            GameObject hint = Label("Welcome Hint", canvas, "Plug in your pedals to begin");
            // Three GenericToggleGameobjects each cover one label and each use a different flag:
            // disableOnClick for the welcome hint, disableIfNotDevBuild for the debug text and
            // disableOnStart for the help text.
            GenericToggleGameobjects hintToggle = Add<GenericToggleGameobjects>(Obj("Welcome Hint Toggle", canvas));
            hintToggle.disableOnClick = true;
            hintToggle.objects = new[] { hint };
            GameObject debugInfo = Label("Debug Info", canvas, "Development build");
            GenericToggleGameobjects debugToggle = Add<GenericToggleGameobjects>(Obj("Debug Info Toggle", canvas));
            debugToggle.disableIfNotDevBuild = true;
            debugToggle.objects = new[] { debugInfo };
            GameObject help = Label("Help Text", canvas, "Tab moves between the fields; arrow keys move the ninja");
            GenericToggleGameobjects helpToggle = Add<GenericToggleGameobjects>(Obj("Help Toggle", canvas));
            helpToggle.disableOnStart = true;
            helpToggle.objects = new[] { help };
            // The Help button reaches the help text only through helpToggle.ToggleObjectState.
            ColoredButton("Help Button", canvas, "Help").onClick.AddListener(helpToggle.ToggleObjectState);

            // The form sits 300 units below its parent's origin. The name field is 40 units above
            // the email field, and each field gets an Image before its InputField.
            GameObject form = Obj("Contact Form", canvas, new Vector3(0f, -300f, 0f));
            GameObject nameField = Obj("Name Field", form, new Vector3(0f, 40f, 0f));
            Add<Image>(nameField);
            Add<InputField>(nameField);
            GameObject emailField = Obj("Email Field", form, new Vector3(0f, 0f, 0f));
            Add<Image>(emailField);
            Add<InputField>(emailField);
            // InputNavigator sits on the form, which is the parent of both fields.
            Add<InputNavigator>(form);
            // Makes the name field the EventSystem's first selected object.
            eventSystem.firstSelectedGameObject = nameField;

            GameObject ninja = Obj("Ninja", canvas);
            NinjaScript ninjaScript = Add<NinjaScript>(ninja);
            // The ninja script is given the transform of its own object and a movementSpeed of 5.
            ninjaScript.ninjaTransform = ninja.transform;
            ninjaScript.movementSpeed = 5f;
        }

        /// <summary>
        /// Builds the warning under the pedal settings page. A VerticalLayoutGroup goes on the
        /// warning object, with a title child and a body child that each carry a TextMeshProUGUI,
        /// and the handler is wired to all of them.
        /// </summary>
        private static void BuildCalibrationWarning(GameObject page)
        {
            GameObject warning = Obj("Calibration Warning", page);
            VerticalLayoutGroup layout = Add<VerticalLayoutGroup>(warning);
            TextMeshProUGUI title = Add<TextMeshProUGUI>(Obj("Warning Title", warning));
            GameObject body = Obj("Warning Body", warning);
            TextMeshProUGUI message = Add<TextMeshProUGUI>(body);
            CalibrationWarningMessageHandler handler = Add<CalibrationWarningMessageHandler>(warning);
            handler.textBodyObject = body;
            handler.textBodyObjectNeeded = true;
            handler.verticalLayoutGroup = layout;
            // textBodyObjectNeeded is true, and the bottom padding for that case is 12. The
            // handler also holds the layout group it pads.
            handler.BottomPaddingIfTextObjectNeeded = 12;
            // Title and message are LocalizedString values built from the shown strings and given
            // together with the TMP texts they belong to.
            handler.titleLocalizedString = new LocalizedString("Calibrate your pedals");
            handler.messageLocalizedString = new LocalizedString("Press each pedal fully once so its range is known.");
            handler.titleText = title;
            handler.messageText = message;
        }

        /// <summary>
        /// Builds the LED page: an on/off switch, a colour wheel with a brightness slider, three
        /// preset buttons with a reset, and start and stop buttons for the LED tester.
        /// </summary>
        private static void BuildLedPage(GameObject page, PedalDeviceHolder deviceHolder)
        {
            GameObject ledSwitch = Obj("LED Switch", page);
            // ToggleButtonHandler and LEDToggleSwitch share the switch object. The switch gets the
            // toggle and a CanvasGroup added to the controls object, which is the parent of every
            // control below.
            ToggleButtonHandler toggle = Add<ToggleButtonHandler>(ledSwitch);
            toggle.onObject = Label("LED On", ledSwitch, "LED on");
            toggle.offObject = Label("LED Off", ledSwitch, "LED off");
            GameObject controls = Obj("LED Controls", page);
            LEDToggleSwitch toggleSwitch = Add<LEDToggleSwitch>(ledSwitch);
            toggleSwitch.toggleButton = toggle;
            toggleSwitch.canvasGroup = Add<CanvasGroup>(controls);

            GameObject wheel = Obj("Color Wheel", controls);
            // The RectTransform is added first so its sizeDelta can be set to 200 by 200. In
            // Unity, adding a RectTransform replaces the object's Transform.
            wheel.AddComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
            wheel.transform.localPosition = new Vector3(400f, 300f, 0f);
            Add<Image>(wheel);
            // The picker is a child of the wheel, and the wheel is also the picker's frame.
            GameObject picker = Obj("Picker", wheel);
            Slider brightness = Add<Slider>(Obj("Brightness Slider", controls));
            brightness.maxValue = 1f;
            // The slider keeps its default minimum of 0, has a maximum of 1, and starts full at 1.
            brightness.value = 1f;
            LEDColorPickerHSV colorPicker = Add<LEDColorPickerHSV>(wheel);
            colorPicker.pickerObj = picker;
            colorPicker.frame = wheel;
            colorPicker.brightnessSlider = brightness;
            colorPicker.maxDistanceCompensationPercentage = 0.5f;
            colorPicker.minDistanceCompensationPercentage = 0.05f;
            EventTrigger wheelTrigger = Add<EventTrigger>(wheel);
            // Pointer down on the wheel calls PickColor and pointer up calls OnPointerUp. Both go
            // through AddTrigger because neither method takes event data.
            AddTrigger(wheelTrigger, EventTriggerType.PointerDown, colorPicker.PickColor);
            AddTrigger(wheelTrigger, EventTriggerType.PointerUp, colorPicker.OnPointerUp);
            // The new slider value is dropped because OnBrightnessSliderChanged takes no argument.
            // colorPicker holds the same slider in brightnessSlider.
            brightness.onValueChanged.AddListener(value => colorPicker.OnBrightnessSliderChanged());

            resetColorMapPresets presets = Add<resetColorMapPresets>(Obj("Color Presets", controls));
            // The three preset buttons start red, green and blue. The reset button below calls
            // presets.resetColor.
            presets.presetbtn1 = PresetButton("Preset 1", controls, Color.red);
            presets.presetbtn2 = PresetButton("Preset 2", controls, Color.green);
            presets.presetbtn3 = PresetButton("Preset 3", controls, Color.blue);
            ColoredButton("Reset Presets", controls, "Reset presets").onClick.AddListener(presets.resetColor);

            LEDTester tester = Add<LEDTester>(Obj("LED Tester", controls));
            // The tester gets three colours, 0.5 as timeBetweenColorChange and the shared device
            // holder. The two buttons below call LEDTesterState with true and with false.
            tester.colors = new[] { Color.red, Color.green, Color.blue };
            tester.timeBetweenColorChange = 0.5f;
            tester.deviceHolder = deviceHolder;
            ColoredButton("LED Test On", controls, "Start LED test").onClick.AddListener(() => tester.LEDTesterState(true));
            ColoredButton("LED Test Off", controls, "Stop LED test").onClick.AddListener(() => tester.LEDTesterState(false));
        }

        private static void BuildProfilesPage(GameObject page, PedalLEDController pedalLedController)
        {
            // The profiles script sits on the page object itself. It gets a TMP text for the
            // picked file and the LED controller from BuildMain, and the three buttons call its
            // export, import and file-dialog handlers.
            PedalImportExportTestScript profiles = Add<PedalImportExportTestScript>(page);
            profiles.textField = Add<TextMeshProUGUI>(Obj("Picked File", page));
            profiles.pedalLedController = pedalLedController;
            ColoredButton("Export Profile", page, "Export").onClick.AddListener(profiles.OnExportClicked);
            ColoredButton("Import Profile", page, "Import").onClick.AddListener(profiles.OnImportClicked);
            ColoredButton("Open Profile File", page, "Open file").onClick.AddListener(profiles.OnFileDialogOpenClicked);
        }

        private static void BuildTrainerPage(GameObject page)
        {
            // The loop runs twice. true builds the "Recorded Graph" with a Replay button, and
            // false builds the "Live Graph" without one. The flag is also stored in
            // dataHandlerType.
            foreach (bool wholeDataSet in new[] { true, false })
            {
                GameObject graphObject = Obj(wholeDataSet ? "Recorded Graph" : "Live Graph", page);
                // Adding the RectTransform first is what lets the cast below succeed. With a plain
                // Transform, the cast to RectTransform would throw InvalidCastException.
                graphObject.AddComponent<RectTransform>().sizeDelta = new Vector2(300f, 100f);
                GraphHandler graph = Add<GraphHandler>(graphObject);
                graph.lineRenderer = Add<LineRenderer>(graphObject);
                graph.lineRendererArea = (RectTransform)graphObject.transform;
                BrakeTrainerDataHandler data = Add<BrakeTrainerDataHandler>(graphObject);
                data.graphHandler = graph;
                // Both data handlers run with test set and testValueMaxDeviancePerRandom 0.05,
                // each feeding the graph on its own object.
                data.test = true;
                data.dataHandlerType = wholeDataSet;
                data.testValueMaxDeviancePerRandom = 0.05f;
                if (wholeDataSet)
                    ColoredButton("Replay", page, "Replay").onClick.AddListener(data.PlaytrainerData);
            }
        }

        private static void BuildUpdateButton(GameObject canvas)
        {
            Button updateButton = ColoredButton("Update Button", canvas, "Update");
            // Every click opens LaunchURLUtil.websiteRacehubDownloadURL. The state handler on a
            // separate object gets the button, a version text placed as a child of the button, and
            // the dialog title and text.
            updateButton.onClick.AddListener(() => LaunchURLUtil.LaunchURL(LaunchURLUtil.websiteRacehubDownloadURL));
            SoftwareUpdateButtonStateHandler handler = Add<SoftwareUpdateButtonStateHandler>(Obj("Software Update Check", canvas));
            handler.softwareUpdateButton = updateButton;
            handler.TextUpdateVersionNumber = Add<TextMeshProUGUI>(Obj("Update Version", updateButton.gameObject));
            handler.dialogTitle = new LocalizedString("Update available");
            handler.dialogText = new LocalizedString("A new version of the app can be downloaded. Open the download page?");
        }

        private static void BuildDialogs(GameObject canvas)
        {
            // Both dialogs are built as children of the Dialogs object, whose transform is also
            // the handler's dialogParent.
            GameObject dialogs = Obj("Dialogs", canvas);
            DialogBoxHandler handler = Add<DialogBoxHandler>(dialogs);
            handler.dialogParent = dialogs.transform;

            GameObject notification = Obj("Notification", dialogs);
            DialogBoxBehavior notificationBehavior = Add<DialogBoxBehavior>(notification);
            // Serialize sets DialogBoxBehavior's fields by name, so each string must exactly match
            // a field of that class. The notification gets a dialogTime of 3.
            Serialize(notificationBehavior, "dialogTime", 3f);
            Serialize(notificationBehavior, "DialogType", DialogType.Notification);
            Serialize(notificationBehavior, "dialogText", Add<Text>(Obj("Notification Text", notification)));
            ColoredButton("Close Notification", notification, "Close");
            // Each template is fully configured while active, then deactivated before being handed
            // to the handler as a prefab.
            notification.SetActive(false);
            handler.notificationPrefab = notification;

            GameObject userAsk = Obj("User Ask", dialogs);
            DialogBoxBehavior userAskBehavior = Add<DialogBoxBehavior>(userAsk);
            Serialize(userAskBehavior, "DialogType", DialogType.UserAsk);
            Serialize(userAskBehavior, "titleText", Add<Text>(Obj("Ask Title", userAsk)));
            Serialize(userAskBehavior, "dialogText", Add<Text>(Obj("Ask Text", userAsk)));
            Button yes = ColoredButton("Yes", userAsk, "Yes");
            Button no = ColoredButton("No", userAsk, "No");
            Serialize(userAskBehavior, "userAskButtonYes", yes);
            Serialize(userAskBehavior, "userAskButtonNo", no);
            // GetChild(0) is the label object that LabeledButton creates as the button's only
            // child at this point. LocalizeStringEvent is added next to its Text.
            Serialize(userAskBehavior, "ButtonOkText", Add<LocalizeStringEvent>(yes.transform.GetChild(0).gameObject));
            Serialize(userAskBehavior, "ButtonCancelText", Add<LocalizeStringEvent>(no.transform.GetChild(0).gameObject));
            userAsk.SetActive(false);
            handler.userAskPrefab = userAsk;
        }

        /// <summary>
        /// Builds a side-menu button from LabeledButton without a ButtonColorHandler. Instead, five
        /// ColorObject entries colour the one button image per state, with Accent used for both
        /// hover states.
        /// </summary>
        private static LeftPanelButton SideButton(string name, GameObject parent, string label, SimDeviceType deviceType, ContentPanelType panelType, ContentPanelHandler contentPanelHandler)
        {
            Button button = LabeledButton(name, parent, label, out Image image, out _);
            LeftPanelButton leftPanelButton = Add<LeftPanelButton>(button.gameObject);
            leftPanelButton.deviceType = deviceType;
            leftPanelButton.panelType = panelType;
            leftPanelButton.button = button;
            leftPanelButton.toggleButton = true;
            leftPanelButton.colorActiveObj = Colors(ColorStyleNames.Secondary, image);
            leftPanelButton.colorActiveSelectObj = Colors(ColorStyleNames.Primary, image);
            leftPanelButton.colorActiveHoverObj = Colors(ColorStyleNames.Accent, image);
            leftPanelButton.colorActiveHoverSelectObj = Colors(ColorStyleNames.Accent, image);
            leftPanelButton.colorDeactivatedObj = Colors(ColorStyleNames.Disabled, image);
            // The ContentPanelType is passed as its int value, which is what PanelActivate takes.
            button.onClick.AddListener(() => contentPanelHandler.PanelActivate((int)panelType));
            return leftPanelButton;
        }

        private static ColorObject Colors(ColorStyleNames style, params Graphic[] graphics)
        {
            // Copies the params array into a new list, so a call with no graphics gives an empty
            // list rather than null.
            return new ColorObject { colorStyle = style, graphics = new List<Graphic>(graphics) };
        }

        /// <summary>A button whose image and label take their colours from the styles through ButtonColorHandler.</summary>
        private static Button ColoredButton(string name, GameObject parent, string label)
        {
            // Highlighted and pressed reuse the Secondary and Primary styles with a Light or Dark
            // offset. The label uses the Text style in every state except disabled.
            Button button = LabeledButton(name, parent, label, out Image image, out Text text);
            ButtonColorHandler colors = Add<ButtonColorHandler>(button.gameObject);
            colors.button = button;
            colors.buttonColorImages.Add(new ButtonColorImage
            {
                colorNormal = ColorStyleNames.Secondary, colorHighlighted = ColorStyleNames.Secondary, colorHighlightedOffset = ColorStyleOffsets.Light,
                colorPressed = ColorStyleNames.Primary, colorPressedOffset = ColorStyleOffsets.Dark, colorSelected = ColorStyleNames.Primary,
                colorDisabled = ColorStyleNames.Disabled, image = image
            });
            colors.buttonColorTexts.Add(new ButtonColorText
            {
                colorNormal = ColorStyleNames.Text, colorHighlighted = ColorStyleNames.Text, colorPressed = ColorStyleNames.Text,
                colorSelected = ColorStyleNames.Text, colorDisabled = ColorStyleNames.Disabled, text = text
            });
            return button;
        }

        /// <summary>
        /// The base of every labelled button. The root gets an Image and a Button, and the Text
        /// goes on a child named name + " Label", which is its first child. The out parameters let
        /// callers style the image and text.
        /// </summary>
        private static Button LabeledButton(string name, GameObject parent, string label, out Image image, out Text text)
        {
            GameObject buttonObject = Obj(name, parent);
            image = Add<Image>(buttonObject);
            Button button = Add<Button>(buttonObject);
            text = Add<Text>(Obj(name + " Label", buttonObject));
            text.text = label;
            return button;
        }

        /// <summary>
        /// Builds a button without a label whose Image carries the given colour. It returns the
        /// Button, not the GameObject.
        /// </summary>
        private static Button PresetButton(string name, GameObject parent, Color color)
        {
            GameObject buttonObject = Obj(name, parent);
            Add<Image>(buttonObject).color = color;
            return Add<Button>(buttonObject);
        }

        /// <summary>
        /// Returns the label's GameObject, not its Text, so callers can use it as a toggle target,
        /// a marker or a tooltip.
        /// </summary>
        private static GameObject Label(string name, GameObject parent, string text)
        {
            GameObject label = Obj(name, parent);
            Add<Text>(label).text = text;
            return label;
        }

        /// <summary>
        /// EventTrigger callbacks pass BaseEventData, which this wrapper ignores so that
        /// parameterless methods can be hooked up. Each call adds a new entry, even for an event
        /// type already present.
        /// </summary>
        private static void AddTrigger(EventTrigger trigger, EventTriggerType type, System.Action action)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = type;
            entry.callback.AddListener(data => action());
            trigger.triggers.Add(entry);
        }

        /// <summary>
        /// A null parent leaves the object at the scene root. localPosition is set after SetParent,
        /// so the given position is relative to the parent, and default(Vector3) puts the object at
        /// the parent's origin.
        /// </summary>
        private static GameObject Obj(string name, GameObject parent = null, Vector3 localPosition = default(Vector3))
        {
            GameObject gameObject = new GameObject(name);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent.transform);
            }
            gameObject.transform.localPosition = localPosition;
            return gameObject;
        }

        private static T Add<T>(GameObject gameObject) where T : Component
        {
            return gameObject.AddComponent<T>();
        }

        /// <summary>Sets a private [SerializeField] the way a scene file would.</summary>
        private static void Serialize(object target, string field, object value)
        {
            // GetField searches the runtime type for a public or non-public instance field;
            // private fields declared only on a base class are not found. An unknown name gives
            // null, so SetValue throws NullReferenceException, and a value of the wrong type makes
            // SetValue throw ArgumentException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
