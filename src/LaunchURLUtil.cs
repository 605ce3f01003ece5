using QuavaVex.Services.SoftwareUpdate;
using UnityEngine;

/// <summary>
/// Opens web pages in the user's browser.
/// </summary>
public static class LaunchURLUtil
{
    /// <summary>
    /// The update server's download page (from SoftwareUpdateService's serverBaseUrl).
    /// </summary>
    public static string websiteRacehubDownloadURL => SoftwareUpdateService.DownloadPageUrl;

    public static void LaunchURL(string url)
    {
        Application.OpenURL(url);
    }
}
