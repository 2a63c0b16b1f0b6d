/*
 * Downloads one file of an object version into a relative directory, using a download type and
 * context.
 */
using MFilesApi.Models;

namespace MFilesApi.Services
{
    public interface IFileDownloadService
    {
        string DownloadFile(IVaultContext vault, IObjectVersionInfo objectInfo, ObjectFileInfo fileInfo, DownloadType downloadType, string relativeFileDirectory, DownloadContext downloadContext);
    }
}
