using System;
using System.Collections.Generic;
using MFilesApi.Models;

namespace MFilesApi.Services
{
    /// <summary>
    /// Lists the versions of an object modified between two dates; a null date leaves that side
    /// open.
    /// </summary>
    public interface IObjectHistoryService
    {
        IEnumerable<IObjectVersionInfo> GetObjectHistory(IVaultContext vault, IObjectVersionInfo objectVersion, DateTime? from, DateTime? until);
    }
}
