using System.IO;
using System.Linq;
using MFilesApi.Models;
using MFilesApi.Services;

namespace MFilesApi.Factories
{
    public interface IFileNameFactory
    {
        string ToFileSystemSafeName(IObjectVersionInfo objectVersion, ObjectFileInfo file, DownloadContext context);
    }

    /// <summary>
    /// Names a downloaded file after the vault file; a specific version gets the object version
    /// added, e.g. "Report_v3.pdf", so versions of one file do not overwrite each other.
    /// </summary>
    public class FileNameFactory : IFileNameFactory
    {
        public string ToFileSystemSafeName(IObjectVersionInfo objectVersion, ObjectFileInfo file, DownloadContext context)
        {
            var name = context == DownloadContext.SpecificVersion
                ? $"{Path.GetFileNameWithoutExtension(file.FileName)}_v{objectVersion.ToObjectVer().Version}{Path.GetExtension(file.FileName)}"
                : file.FileName;
            return ReplaceInvalidCharacters(name);
        }

        /// <summary>
        /// Each character a file name may not hold becomes "_".
        /// </summary>
        public static string ReplaceInvalidCharacters(string name)
        {
            return new string(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
        }
    }
}
