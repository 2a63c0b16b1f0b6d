/*
 * Writes one file of an M-Files object version to a local folder and returns the path it wrote.
 * DownloadFile first asks the file-name factory for a name and makes sure the folder exists. It
 * then takes one of two routes: the vault's direct DownloadFile call, or, for
 * DownloadType.Alternative, a block-by-block read into memory followed by a single disk write.
 * Both routes write to the same destination path.
 */
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesAPI;
using System;
using System.IO;

namespace MFilesApi.Services;

public class ExportService : IFileDownloadService
{
    /// <summary>
    /// Number of bytes requested per block read: 1,048,576.
    /// </summary>
    private const int BlockSize = 1024 * 1024;

    private readonly IFileNameFactory _fileNameFactory;

    public ExportService(IFileNameFactory fileNameFactory)
    {
        _fileNameFactory = fileNameFactory;
    }

    /// <summary>
    /// Returns the destination path. A folder that cannot be created surfaces as a plain Exception
    /// carrying the folder path, with the original error as its inner exception.
    /// </summary>
    private string FindDestination(IObjectVersionInfo objectInfo, ObjectFileInfo fileInfo, string directory, DownloadContext downloadContext)
    {
        string fileName = _fileNameFactory.ToFileSystemSafeName(objectInfo, fileInfo, downloadContext);
        string destination = Path.Combine(directory, fileName);
        if (!Directory.Exists(directory))
        {
            try
            {
                Directory.CreateDirectory(directory);
            }
            catch (Exception ex)
            {
                throw new Exception("There was a problem creating the destination:" + directory, ex);
            }
        }
        return destination;
    }

    public string DownloadFile(IVaultContext vault, IObjectVersionInfo objectInfo, ObjectFileInfo fileInfo, DownloadType downloadType, string relativeFileDirectory, DownloadContext downloadContext)
    {
        string destination = FindDestination(objectInfo, fileInfo, relativeFileDirectory, downloadContext);
        string result;
        if (downloadType == DownloadType.Alternative)
        {
            result = WriteAllBytesToDisk(vault, objectInfo, fileInfo, relativeFileDirectory, destination);
        }
        else
        {
            result = DownloadToFile(vault, objectInfo, fileInfo, relativeFileDirectory, destination);
        }
        return result;
    }

    private string DownloadToFile(IVaultContext vault, IObjectVersionInfo objectInfo, ObjectFileInfo fileInfo, string directory, string destination)
    {
        vault.Vault.ObjectFileOperations.DownloadFile(fileInfo.Id, fileInfo.GetRevision(), destination);
        return destination;
    }

    /// <summary>
    /// Holds the whole file in memory before returning it. A 2.5 MiB file takes three reads of 1, 1
    /// and 0.5 MiB; after the third, the stream length equals FileSize and the loop ends. An empty
    /// block also ends the loop, so a read that returns nothing before FileSize is reached does not
    /// repeat endlessly.
    /// </summary>
    private byte[] DownloadToMemory(IVaultContext vault, IObjectVersionInfo objectInfo, ObjectFileInfo fileInfo)
    {
        FileDownloadSession fileDownloadSession = vault.Vault.ObjectFileOperations.DownloadFileInBlocks_Begin(fileInfo.Id, fileInfo.GetRevision());
        // Blocks are read from offset 0 on until the whole file is in memory.
        using var memory = new MemoryStream();
        byte[] block;
        do
        {
            block = vault.Vault.ObjectFileOperations.DownloadFileInBlocks_ReadBlock(fileDownloadSession.DownloadID, BlockSize, memory.Length);
            memory.Write(block, 0, block.Length);
        }
        while (block.Length > 0 && memory.Length < fileDownloadSession.FileSize);
        return memory.ToArray();
    }

    private string WriteAllBytesToDisk(IVaultContext vault, IObjectVersionInfo objectInfo, ObjectFileInfo fileInfo, string directory, string destination)
    {
        byte[] bytes = DownloadToMemory(vault, objectInfo, fileInfo);
        // WriteAllBytes creates the file, or replaces an existing file at destination.
        System.IO.File.WriteAllBytes(destination, bytes);
        return destination;
    }
}
