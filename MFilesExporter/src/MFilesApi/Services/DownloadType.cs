/*
 * Serializable choice between Default and Alternative downloads; Default is 0 and so the enum's
 * default.
 */
using System;

namespace MFilesApi.Services
{
    [Serializable]
    public enum DownloadType
    {
        Default, Alternative
    }
}
