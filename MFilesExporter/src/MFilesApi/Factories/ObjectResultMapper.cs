/*
 * Turns vault search results into the exporter's own object-version model. Each vault object
 * version becomes a VaultObject holding its ID, version, type, class and title, plus its files,
 * each with ID, name, revision, modification time and size. ObjVerFactory goes the other way,
 * building a vault ObjVer from the model's type, ID and version.
 */
using System.Collections.Generic;
using System.Linq;
using MFilesAPI;
using MFilesApi.Models;

namespace MFilesApi.Factories
{
    public interface IObjectVersionFactory
    {
        IObjectVersionInfo Create(Vault vault, MFilesAPI.ObjectVersion version);
    }

    /// <summary>
    /// Maps vault search results and object versions to the object-version model.
    /// </summary>
    public class ObjectResultMapper : IObjectVersionFactory
    {
        public IEnumerable<IObjectVersionInfo> Create(Vault vault, ObjectSearchResults results)
        {
            // Select is deferred, so the versions are mapped only when the result is enumerated,
            // and again on every enumeration.
            return results.Cast<MFilesAPI.ObjectVersion>().Select(v => Create(vault, v));
        }

        public IObjectVersionInfo Create(Vault vault, MFilesAPI.ObjectVersion version)
        {
            var objVer = new Models.ObjectVersion { Id = version.ObjVer.ID, Version = version.ObjVer.Version, Type = version.ObjVer.Type };
            var files = version.Files.Cast<ObjectFile>().Select(f =>
            {
                // The name joins title and extension with a dot, e.g. "Report" and "pdf" give
                // "Report.pdf".
                var file = new ObjectFileInfo { Id = f.ID, FileName = f.Title + "." + f.Extension };
                file.SetRevision(f.Version);
                file.SetModifiedUtc(f.LastModifiedUtc);
                file.SetSize(f.LogicalSize);
                return file;
            }).ToList();
            return new VaultObject(objVer, version.Class, version.Title, files);
        }
    }

    public static class ObjVerFactory
    {
        public static ObjVer NewObjVerFrom(Models.ObjectVersion version)
        {
            var objVer = new ObjVer();
            objVer.SetIDs(version.Type, version.Id, version.Version);
            return objVer;
        }
    }
}
