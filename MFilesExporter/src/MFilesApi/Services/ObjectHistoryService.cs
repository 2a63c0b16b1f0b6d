/*
 * Lists the versions of an object from its vault history and keeps those whose last-modified date
 * falls within optional bounds. Each kept version becomes an IObjectVersionInfo through the
 * version factory.
 */
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesAPI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MFilesApi.Services;

public class ObjectHistoryService : IObjectHistoryService
{
    private readonly IObjectVersionFactory _versionFactory;

    public ObjectHistoryService(IObjectVersionFactory versionFactory)
    {
        _versionFactory = versionFactory;
    }

    /// <summary>
    /// Only the ObjID of the given version is used, so the whole history is fetched whichever
    /// version is passed. The bounds compare calendar dates only and are inclusive: a version
    /// modified on the until day is kept at any hour. A null bound does not filter.
    /// </summary>
    public IEnumerable<IObjectVersionInfo> GetObjectHistory(IVaultContext vault, IObjectVersionInfo objectVersion, DateTime? from, DateTime? until)
    {
        MFilesAPI.ObjVer objVerFrom = ObjVerFactory.NewObjVerFrom(objectVersion.ToObjectVer());
        ObjectVersions objectVersions = vault.Vault.ObjectOperations.GetHistory(objVerFrom.ObjID);
        List<IObjectVersionInfo> list = new List<IObjectVersionInfo>();
        foreach (MFilesAPI.ObjectVersion item in objectVersions)
        {
            if (from.HasValue && item.LastModifiedUtc.Date < from.Value.Date)
            {
                continue;
            }
            if (until.HasValue && item.LastModifiedUtc.Date > until.Value.Date)
            {
                continue;
            }
            list.Add(_versionFactory.Create(vault.Vault, item));
        }
        return list.ToArray();
    }
}
