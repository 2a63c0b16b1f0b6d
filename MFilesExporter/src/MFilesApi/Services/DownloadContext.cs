namespace MFilesApi.Services
{
    /// <summary>
    /// Whether a file is downloaded as the object's latest version or as one version of its
    /// history.
    /// </summary>
    public enum DownloadContext
    {
        LatestVersion,
        SpecificVersion
    }
}
