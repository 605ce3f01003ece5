using System;
using System.Collections.Generic;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.SimSportsDevices.Manager;
using UnityEngine;

/// <summary>
/// Holds the selected pedal: the first connected one, re-chosen when devices change. Property
/// events of the selected pedal are raised again as PedalChangedEvent, on the thread that raised
/// them.
/// </summary>
public class PedalDeviceHolder : MonoBehaviour
{
    public static PedalDeviceHolder instance;

    public SimSportsPedal selectedPedal;

    public event EventHandler<DevicePropertyEventArgs> PedalChangedEvent;

    private void Awake()
    {
        instance = this;
        GlobalDeviceManager.DeviceChangedEvent += OnDeviceChanged;
        SelectPedal();
    }

    private void OnDestroy()
    {
        GlobalDeviceManager.DeviceChangedEvent -= OnDeviceChanged;
        SetSelectedPedal(null);
    }

    private void OnDeviceChanged(object sender, DeviceChangedEventArgs args)
    {
        SelectPedal();
    }

    /// <summary>
    /// Keeps the selected pedal while it is connected, else takes the first connected one or null.
    /// </summary>
    private void SelectPedal()
    {
        List<SimSportsPedal> pedals = GlobalDeviceManager.GetAllDevicesOfType<SimSportsPedal>();
        if (selectedPedal != null && pedals.Contains(selectedPedal))
        {
            return;
        }
        SetSelectedPedal(pedals.Count > 0 ? pedals[0] : null);
    }

    private void SetSelectedPedal(SimSportsPedal pedal)
    {
        if (selectedPedal != null)
        {
            selectedPedal.propertyChangedEvent -= OnPedalPropertyChanged;
        }
        selectedPedal = pedal;
        if (selectedPedal != null)
        {
            selectedPedal.propertyChangedEvent += OnPedalPropertyChanged;
        }
    }

    private void OnPedalPropertyChanged(object sender, DevicePropertyEventArgs args)
    {
        PedalChangedEvent?.Invoke(sender, args);
    }
}
