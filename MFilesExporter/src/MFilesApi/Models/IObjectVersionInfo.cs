using System.Collections.Generic;

namespace MFilesApi.Models
{
    /// <summary>
    /// One version of a vault object with its files.
    /// </summary>
    public interface IObjectVersionInfo
    {
        int Class { get; }
        string Title { get; }
        string GetDisplayName();
        List<ObjectFileInfo> GetFiles();
        ObjectVersion ToObjectVer();
    }
}
