/*
 * Event payload that pairs a device property kind with a pin number and an untyped value.
 */
using System;

public class DevicePropertyEventArgs : EventArgs {
    public DevicePropertyEventType property;
    public int pin;
    /// <summary>
    /// Boxed as object, so handlers cast it to the type that property uses.
    /// </summary>
    public object value;

    public DevicePropertyEventArgs(DevicePropertyEventType property, int pin, object value) {
        this.property = property;
        this.pin = pin;
        this.value = value;
    }
}
