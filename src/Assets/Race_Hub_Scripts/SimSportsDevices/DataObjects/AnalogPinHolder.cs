/*
 * Two plain data holders for analog pedal pins. PedalInputHolder is a set of public integers, one
 * for each stage a pedal reading passes through from raw to response curve, kept for inspection
 * while debugging. ReadOnlyAnalogPin copies an AnalogPin's calibration, deadzone, mode and
 * response curve settings when it is constructed, and exposes them only through getters. The
 * integers are value copies, so later changes to the source pin do not show up in them.
 */
using QuavaVex.SimSportsDevices.DataObjects;

namespace Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects
{
    public class PedalInputHolder
    {
        // // Debugging Fields // //
        public int raw;
        public int linearized;
        public int calibrated;
        public int deadzone;
        public int responseCurve;
    }

    public class ReadOnlyAnalogPin
    {
        public readonly int pinNumber;

        private readonly int calibrationMax = -1;
        private readonly int calibrationMin = -1;

        private readonly int deadzoneMax = -1;
        private readonly int deadzoneMin = -1;

        private readonly int deadzoneMaxPercent = -1;
        private readonly int deadzoneMinPercent = -1;

        private readonly int calibratedRange = -1;

        private readonly int mode = -1;

        private readonly bool responseCurveActive;
        private readonly byte[,] responseCurve;

        public int CalibrationMax => calibrationMax;
        public int CalibrationMin => calibrationMin;

        public int DeadzoneMax => deadzoneMax;
        public int DeadzoneMin => deadzoneMin;

        public int DeadzoneMaxPercent => deadzoneMaxPercent;
        public int DeadzoneMinPercent => deadzoneMinPercent;

        public int Mode => mode;

        public bool ResponseCurveActive => responseCurveActive;

        public byte[,] ResponseCurve => responseCurve;

        public int CalibratedRange => calibratedRange;

        /// <summary>
        /// The only constructor replaces every -1 field initialiser with the source pin's value.
        /// The curve is stored as the array reference the source property returns, and nothing here
        /// clones it, so readonly fixes only the reference while the array's elements stay
        /// writable.
        /// </summary>
        public ReadOnlyAnalogPin(AnalogPin analogPin)
        {
            this.pinNumber = analogPin.pinNumber;

            this.calibrationMax = analogPin.CalibrationMax;
            this.calibrationMin = analogPin.CalibrationMin;

            this.deadzoneMax = analogPin.DeadzoneMax;
            this.deadzoneMin = analogPin.DeadzoneMin;

            this.deadzoneMaxPercent = analogPin.DeadzoneMaxPercent;
            this.deadzoneMinPercent = analogPin.DeadzoneMinPercent;

            this.mode = analogPin.Mode;

            this.responseCurveActive = analogPin.ResponseCurveActive;
            this.responseCurve = analogPin.ResponseCurve;

            this.calibratedRange = analogPin.CalibratedRange;
        }
    }
}
