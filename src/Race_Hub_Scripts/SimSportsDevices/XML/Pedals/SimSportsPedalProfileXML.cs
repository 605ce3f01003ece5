using System.Xml.Serialization;
using QuavaVex.SimSportsDevices;
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.SimSportsDevices.Devices.Pedals;

namespace Race_Hub_Scripts.SimSportsDevices.XML.Pedals
{
    /// <summary>
    /// A pedal's settings as saved in a profile file: deadzones and curves of the three axes, the
    /// brake's calibration maximum (for pedals of the same class) and the LED colour.
    /// </summary>
    [System.Serializable]
    [XmlRoot("PedalProfile")]
    public class SimSportsPedalProfileXML
    {
        [XmlElement("Throttle")]
        public PedalAxisXML throttle;
        [XmlElement("Brake")]
        public PedalAxisXML brake;
        [XmlElement("Clutch")]
        public PedalAxisXML clutch;

        [XmlElement("PedalClass")]
        public SimDeviceClass pedalClass;
        [XmlElement("BrakeCalibrationMaximum")]
        public ushort brakeCalibrationMax;

        [XmlElement("Red")]
        public uint red;
        [XmlElement("Green")]
        public uint green;
        [XmlElement("Blue")]
        public uint blue;

        /// <summary>
        /// The XML serializer needs a public parameterless constructor.
        /// </summary>
        public SimSportsPedalProfileXML() { }

        public SimSportsPedalProfileXML(SimSportsPedal pedal)
        {
            AnalogPin[] pins = pedal.AnalogSettings.AnalogPins;
            throttle = new PedalAxisXML(pins[PedalPin.Throttle.EnumToInt()]);
            brake = new PedalAxisXML(pins[PedalPin.Brake.EnumToInt()]);
            clutch = new PedalAxisXML(pins[PedalPin.Clutch.EnumToInt()]);

            pedalClass = pedal.GetDeviceIdentifier().deviceClass;
            brakeCalibrationMax = (ushort) pins[PedalPin.Brake.EnumToInt()].CalibrationMax;

            red = pedal.RGB.R;
            green = pedal.RGB.G;
            blue = pedal.RGB.B;
        }
    }
}
