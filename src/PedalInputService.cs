using QuavaVex.SimSportsDevices.Devices.Pedals;
using UnityEngine;

/// <summary>
/// Keeps UI polling running while this component is enabled and the application has focus, and
/// stops it when either ends. It subscribes to the change event of the pedal holder on the same
/// GameObject. It also caches that holder's selected pedal.
/// </summary>
public class PedalInputService:MonoBehaviour
    {
    public PedalDeviceHolder deviceHolder;
    private SimSportsPedal _pedal = null;
    public PollingAndLoggingService pollingAndLoggingService;
    
    private void OnEnable()
    {
        // The holder is looked up on this GameObject before subscribing, so OnDisable later
        // unsubscribes from this same instance.
        deviceHolder = GetComponent<PedalDeviceHolder>();
        deviceHolder.PedalChangedEvent += OnPedalChangedEvent;
        _pedal = deviceHolder.selectedPedal;
        pollingAndLoggingService.StartPollingforUI();
        Debug.Log("StartPollingforUI: OnEnable");
    }
    
    private void OnDisable()
    {
        deviceHolder.PedalChangedEvent -= OnPedalChangedEvent;
        pollingAndLoggingService.StopPollingforUI();
        Debug.Log("StopPollingforUI: OnDisable");
    }
    
    /// <summary>
    /// Focus changes start and stop polling separately from the enable and disable calls.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        // sim gets focus
        if (hasFocus)
        {
            pollingAndLoggingService.StartPollingforUI();
            Debug.Log("StartPollingforUI: hasFocus: "+hasFocus);
        }
        else
        {
            // sim lost focus
            pollingAndLoggingService.StopPollingforUI();
            Debug.Log("StopPollingforUI: hasFocus: " +hasFocus);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// Start runs after the first OnEnable and reads the holder and its selected pedal again.
    /// </summary>
    private void Start()
    {
        deviceHolder = GetComponent<PedalDeviceHolder>();
        _pedal = deviceHolder.selectedPedal;
    }

    

    public void OnPedalChangedEvent(object sender, DevicePropertyEventArgs args)
    {
    }
}
