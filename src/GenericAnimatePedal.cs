/*
 * Mirrors one pedal pin's live analog reading onto a pedal model's animation. OnEnable subscribes
 * to the selected pedal's property events, and OnPropertyChanged stores the latest reading as a
 * percent. Update then forwards that value to modelHandlerPedals only when it differs from the
 * last value it sent.
 */
using UnityEngine;
using UnityEngine.UI;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.SimSportsDevices;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;

public class GenericAnimatePedal : MonoBehaviour
{
    
    public float animationTime;

    PedalDeviceHolder deviceHolder;
    private SimSportsPedal _pedal;
    float newestInput;
    private PedalInputHolder[] pedalInputHolder;

    public PedalPin pedalPin;
    int pedalPinInt;
    public ModelHandlerPedals modelHandlerPedals;

    void OnEnable()
    {
        deviceHolder = PedalDeviceHolder.instance;
        _pedal = deviceHolder.selectedPedal;
        // With no selected pedal, nothing is subscribed and newestInput stays at its last value.
        if (_pedal == null)
            return;
        pedalPinInt = (int)pedalPin;
        _pedal.propertyChangedEvent += OnPropertyChanged;
    }
    void OnDisable()
    {
        if (_pedal == null)
            return;
        _pedal.propertyChangedEvent -= OnPropertyChanged;
    }


    private void Update()
    {
        // animationTime holds the value last sent, so the model handler is only called when the
        // reading changes.
        if(newestInput != animationTime)
        {
            animationTime = newestInput;
            modelHandlerPedals.SetPedalAnimationScale(newestInput, pedalPin);
        }
    }
    public void OnPropertyChanged(object sender, DevicePropertyEventArgs args)
    {
        if (args.property == DevicePropertyEventType.AnalogInput)
        {
            pedalInputHolder = (PedalInputHolder[])args.value;
            // When the pin's response curve is active, its curved value drives the animation;
            // otherwise the deadzone field is used.
            if (_pedal.analogService.GetResponseCurveActiveState(pedalPinInt, false, false))
            {
                newestInput = PedalCalibrationController.Convert16BitValToUnityPercent(pedalInputHolder[pedalPinInt].responseCurve);
            }
            else
            {
                newestInput = PedalCalibrationController.Convert16BitValToUnityPercent(pedalInputHolder[pedalPinInt].deadzone);
            }
        }
    }


}
