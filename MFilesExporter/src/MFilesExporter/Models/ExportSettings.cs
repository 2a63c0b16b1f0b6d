/*
 * Mutable container for export options: the vault session, where VaultSession is a local alias for
 * IVaultContext, connection and credential details, output path and file prefix, object types and
 * classes to include or exclude, search and download modes, version selection, logging,
 * compression and report title. It has no logic or defaults, so reference properties start null
 * and numbers start at zero.
 */
using VaultSession = MFilesApi.Models.IVaultContext;
using MFilesApi.Models;
using MFilesApi.Services;
using System;
using System.Collections.Generic;

namespace MFilesExporter.Models
{
    public class ExportSettings
    {
        public VaultSession Session { get; set; }
        public bool IsExportDeletedItemsEnabled { get; set; }
        public string OutputPath { get; set; }
        public int[] ObjectTypeIds { get; set; }
        public string Destination { get; set; }
        public List<ObjectTypeFilter> ExportTargets { get; set; }
        public AuthenticationMode AuthenticationMode { get; set; }
        public ConnectionMode ConnectionMode { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public string Server { get; set; }
        public string Vault { get; set; }
        public string Filter { get; set; }
        public string FilePrefix { get; set; }
        public string LogPath { get; set; }
        public LogLevel MinimumLogLevel { get; set; }
        public string[] ExcludedClasses { get; set; }
        public bool IsCompressionEnabled { get; set; }
        public string ProfileName { get; set; }
        public SearchType SearchMode { get; set; }
        /// <summary>
        /// SegmentSize is a plain int with no range check here, and it is not tied to SearchMode.
        /// </summary>
        public int SegmentSize { get; set; }
        public DownloadType DownloadMode { get; set; }
        public ExportVersionMode VersionMode { get; set; }
        /// <summary>
        /// Both date bounds are nullable, so either may be absent, and nothing here keeps After
        /// earlier than Before.
        /// </summary>
        public DateTime? ModifiedAfter { get; set; }
        public DateTime? ModifiedBefore { get; set; }
        public string ReportTitle { get; set; }
    }
}
