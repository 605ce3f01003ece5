/*
 * An immutable triple of device type, class and manufacturer enums. All three fields are readonly
 * and set only by the constructor, so an identifier cannot be changed after creation and a new one
 * must be built instead.
 */
namespace Race_Hub_Scripts.SimSportsDevices.DataObjects
{
    public class SimSportsDeviceIdentifier
    {
        // The constant identifiers to get what kind of device these settings is for
        public readonly QuavaVex.SimSportsDevices.SimDeviceType deviceType;
        public readonly QuavaVex.SimSportsDevices.SimDeviceClass deviceClass;
        public readonly QuavaVex.SimSportsDevices.SimDeviceManufacturer deviceManufacturer;

        public SimSportsDeviceIdentifier(QuavaVex.SimSportsDevices.SimDeviceType deviceType, QuavaVex.SimSportsDevices.SimDeviceClass deviceClass, QuavaVex.SimSportsDevices.SimDeviceManufacturer deviceManufacturer)
        {
            this.deviceType = deviceType;
            this.deviceClass = deviceClass;
            this.deviceManufacturer = deviceManufacturer;
        }
    }
}
