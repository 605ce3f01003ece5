/*
 * An XML-serialisable record of one pedal axis's deadzone percentages and response curve.
 * XmlSerializer uses the parameterless constructor and overwrites the default linear curve. The
 * AnalogPin constructor copies the pin's percent deadzones, curve flag and both curve rows.
 */
using QuavaVex.SimSportsDevices.DataObjects;
using QuavaVex.Utils;
using System.Xml.Serialization;

namespace Race_Hub_Scripts.SimSportsDevices.XML.Pedals
{
    [System.Serializable]
    public class PedalAxisXML
    {
        [XmlElement("DeadzoneMinimum")]
        public int deadzoneMinimum;
        [XmlElement("DeadzoneMaximum")]
        public int deadzoneMaximum;

        [XmlElement("ResponseCurveActive")]
        public bool responseCurveActive;

        /// <summary>
        /// Because XmlElement is applied to an array, each value is written as its own repeated
        /// ResponseCurveX element, with no wrapper around them.
        /// </summary>
        [XmlElement("ResponseCurveX")]
        public int[] responseCurveX = new int[6] { 0, 20, 40, 60, 80, 100 }; // Default
        [XmlElement("ResponseCurveY")]
        public int[] responseCurveY = new int[6] { 0, 20, 40, 60, 80, 100 }; // Default

        public PedalAxisXML() { } // Required for serializtion

        public PedalAxisXML(AnalogPin pedalPin)
        {
            this.deadzoneMinimum = pedalPin.DeadzoneMinPercent;
            this.deadzoneMaximum = pedalPin.DeadzoneMaxPercent;

            this.responseCurveActive = pedalPin.ResponseCurveActive;

            // Row 0 of the pin's curve fills the Y outputs and row 1 fills the X inputs. A row
            // longer than 6 would make the loop throw, and a shorter row leaves the remaining
            // default values in place.
            byte[] yRow = pedalPin.ResponseCurve.GetRow(0);
            for(int i = 0; i < yRow.Length; i++)
            {
                this.responseCurveY[i] = yRow[i];
            }

            byte[] xRow = pedalPin.ResponseCurve.GetRow(1);
            for (int i = 0; i < xRow.Length; i++)
            {
                this.responseCurveX[i] = xRow[i];
            }

       
        }
    }



}
