using UnityEngine;
using UnityEngine.UI;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.SimSportsDevices;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects;

/// <summary>
/// Drives one pedal pin of the 3D model from the selected pedal's live analog input.
/// </summary>
public class GenericAnimatePedal : MonoBehaviour
{
    
    public float animationTime;

    PedalDeviceHolder deviceHolder;
    private SimSportsPedal _pedalInvicta;
    float newestInput;
    private PedalInputHolder[] pedalInputHolder;

    public PedalPin pedalPin;
    int pedalPinInt;
    public ModelHandlerPedals modelHandlerPedals;

    void OnEnable()
    {
        deviceHolder = PedalDeviceHolder.instance;
        _pedalInvicta = deviceHolder.selectedPedalInvicta;
        // With no selected pedal nothing subscribes, so newestInput stays at its initial value.
        if (_pedalInvicta == null)
            return;
        pedalPinInt = (int)pedalPin;
        _pedalInvicta.propertyChangedEvent += OnPropertyChanged;
    }
    void OnDisable()
    {
        if (_pedalInvicta == null)
            return;
        _pedalInvicta.propertyChangedEvent -= OnPropertyChanged;
    }


    private void Update()
    {
        // animationTime holds the last value sent, so the model is updated only when the input
        // changes.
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
            // Uses the response-curve output when the curve is active for this pin, otherwise the
            // deadzone output.
            if (_pedalInvicta.analogService.GetResponseCurveActiveState(pedalPinInt, false, false))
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
