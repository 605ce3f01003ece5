using System.IO;
using System.Xml.Serialization;
using Race_Hub_Scripts.SimSportsDevices.XML.Pedals;
using SFB;

namespace Race_Hub_Scripts.SimSportsDevices.XML
{
    /// <summary>
    /// Saves and loads pedal profiles as XML files picked through the file dialog. A cancelled
    /// dialog does nothing.
    /// </summary>
    public static class XMLImportExportService
    {
        private static readonly ExtensionFilter[] ProfileExtensions = { new ExtensionFilter("Profiles", "xml") };

        public static void ExportXml(SimSportsPedalProfileXML profile)
        {
            string path = StandaloneFileBrowser.SaveFilePanel("Export Profile", "", "PedalProfile", ProfileExtensions);
            if (string.IsNullOrEmpty(path))
                return;

            var serializer = new XmlSerializer(typeof(SimSportsPedalProfileXML));
            using (var stream = new FileStream(path, FileMode.Create))
            {
                serializer.Serialize(stream, profile);
            }
        }

        /// <summary>
        /// Applies the picked profile to the selected pedal; nothing happens when none is selected.
        /// </summary>
        public static void ImportXML()
        {
            string[] paths = StandaloneFileBrowser.OpenFilePanel("Import Profile", "", ProfileExtensions, false);
            if (paths.Length == 0 || string.IsNullOrEmpty(paths[0]))
                return;

            var serializer = new XmlSerializer(typeof(SimSportsPedalProfileXML));
            SimSportsPedalProfileXML profile;
            using (var stream = new FileStream(paths[0], FileMode.Open, FileAccess.Read))
            {
                profile = (SimSportsPedalProfileXML) serializer.Deserialize(stream);
            }
            PedalDeviceHolder.instance.selectedPedal?.ApplyProfile(profile);
        }
    }
}
