using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.FirmwareVersions;
using QuavaVex.SimSportsDevices;
using UnityEngine;

namespace QuavaVex.Services.SoftwareUpdate
{
    /// <summary>
    /// Asks the update server for the latest app version and firmware. Lives in the first scene; the
    /// results are static so later scenes and device threads can read them. An unreachable server
    /// leaves every state Unknown.
    /// </summary>
    public class SoftwareUpdateService : MonoBehaviour
    {
        private const string AppVersionPath = "version.txt";
        private const string FirmwareDatePathSTM = "firmware/stm/date.txt";
        private const string FirmwareFolderPathSTM = "firmware/stm/";
        private const string DownloadPagePath = "download.html";

        /// <summary>
        /// Base URL of the update server, ending with "/" (e.g. http://127.0.0.1:PORT/).
        /// </summary>
        public string serverBaseUrl;

        public static volatile UpdateState softwareUpdateState = UpdateState.Unknown;
        public static string onlineVersion;

        private static string _serverBaseUrl;
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

        /// <summary>
        /// The server's download page, for the user to fetch a new app version.
        /// </summary>
        internal static string DownloadPageUrl => _serverBaseUrl + DownloadPagePath;

        private void Awake()
        {
            // The static methods are called from device threads, so they use this copy.
            _serverBaseUrl = serverBaseUrl;
        }

        private void Start()
        {
            // Application is read here on the main thread; the request runs on the pool.
            string localVersion = Application.version;
            Task.Run(() => CheckSoftwareVersion(localVersion));
        }

        private static void CheckSoftwareVersion(string localVersion)
        {
            string online = DownloadText(AppVersionPath);
            if (online == null || !Version.TryParse(online, out Version onlineParsed) || !Version.TryParse(localVersion, out Version localParsed))
                return;

            // Set before the state, which is what readers wait on.
            onlineVersion = online;
            softwareUpdateState = onlineParsed > localParsed ? UpdateState.OutDated : UpdateState.UpToDate;
        }

        /// <summary>
        /// Compares the date of STM firmware with the latest on the server, stores the result in
        /// version.updateState and returns it. Blocks until the server answers.
        /// </summary>
        public static UpdateState CheckFirmwareVersionSTM(DateBasedFirmwareVersion version)
        {
            string latest = DownloadText(FirmwareDatePathSTM);
            if (latest == null)
                version.updateState = UpdateState.Unknown;
            else if (DateBasedFirmwareVersion.FromSTMDateTimeMacro(latest).date > version.date)
                version.updateState = UpdateState.OutDated;
            else
                version.updateState = UpdateState.UpToDate;
            return version.updateState;
        }

        /// <summary>
        /// The server offers nothing for firmware other than STM, so this is always Unknown.
        /// </summary>
        public static UpdateState CheckFirmwareUpdate(string firmware)
        {
            return UpdateState.Unknown;
        }

        /// <summary>
        /// Downloads the latest STM firmware of a device type into the install folder's firmware
        /// folder. False when the server or the file can't be reached or the file can't be written.
        /// </summary>
        public static bool DownloadLatestFirmwareSTM(SimDeviceType deviceType)
        {
            string fileName = deviceType.ToString().ToLowerInvariant() + ".bin";
            try
            {
                byte[] firmware = Client.GetByteArrayAsync(_serverBaseUrl + FirmwareFolderPathSTM + fileName).GetAwaiter().GetResult();
                string folder = Path.Combine(GetInstallFolderPath(), "Firmware Update Tools", "STM");
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, fileName), firmware);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The folder the app runs from, ending with a directory separator.
        /// </summary>
        public static string GetInstallFolderPath()
        {
            return AppContext.BaseDirectory;
        }

        private static string DownloadText(string path)
        {
            try
            {
                return Client.GetStringAsync(_serverBaseUrl + path).GetAwaiter().GetResult().Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
