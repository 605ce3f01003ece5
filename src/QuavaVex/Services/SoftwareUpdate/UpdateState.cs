namespace QuavaVex.Services.SoftwareUpdate
{
    /// <summary>
    /// Result of comparing a local version with the update server's. Unknown until a check succeeds.
    /// </summary>
    public enum UpdateState
    {
        Unknown,
        UpToDate,
        OutDated
    }
}
