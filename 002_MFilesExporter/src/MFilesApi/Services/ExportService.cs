using ObjectFileVersion = MFilesApi.Models.ObjectFileInfo;
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesAPI;
using System;
using System.IO;

namespace MFilesApi.Services;

public class ExportService : IFileDownloadService
{
    private const int BlockSize = 1024 * 1024;

    private readonly IFileNameFactory _pathFactory;

    public ExportService(IFileNameFactory c)
    {
        _pathFactory = c;
    }

    /// <summary>
    /// This returns the full target path but only ensures the parent folder exists, wrapping any
    /// creation failure with the folder name.
    /// </summary>
    private string FindDestination(IObjectVersionInfo c, ObjectFileVersion e, string f, IDownloadContext g)
    {
        string text = _pathFactory.ToFileSystemSafeName(c, e, g);
        string text2 = Path.Combine(f, text);
        // The check runs after the name is built, so a failure in the name factory leaves no
        // folder behind.
        if (!Directory.Exists(f))
        {
            try
            {
                Directory.CreateDirectory(f);
            }
            catch (Exception ex)
            {
                throw new Exception("There was a problem creating the destination:" + f, ex);
            }
        }
        return text2;
    }

    public string DownloadFile(IVaultContext c, IObjectVersionInfo e, ObjectFileVersion f, DownloadType g, string i, IDownloadContext l)
    {
        string text = FindDestination(e, f, i, l);
        string result;
        // Alternative reads the file into memory and writes the bytes; any other type lets the
        // vault write the file directly.
        if (g == DownloadType.Alternative)
        {
            result = WriteAllBytesToDisk(c, e, f, i, text);
        }
        else
        {
            result = DownloadToFile(c, e, f, i, text);
        }
        return result;
    }

    private string DownloadToFile(IVaultContext c, IObjectVersionInfo e, ObjectFileVersion f, string g, string i)
    {
        c.Vault.ObjectFileOperations.DownloadFile(f.Id, f.GetRevision(), i);
        return i;
    }

    private byte[] DownloadToMemory(IVaultContext c, IObjectVersionInfo e, ObjectFileVersion f)
    {
        FileDownloadSession fileDownloadSession = c.Vault.ObjectFileOperations.DownloadFileInBlocks_Begin(f.Id, f.GetRevision());
        // Blocks are read from offset 0 on until the whole file is in memory.
        using var memory = new MemoryStream();
        byte[] block;
        do
        {
            block = c.Vault.ObjectFileOperations.DownloadFileInBlocks_ReadBlock(fileDownloadSession.DownloadID, BlockSize, memory.Length);
            memory.Write(block, 0, block.Length);
        }
        while (block.Length > 0 && memory.Length < fileDownloadSession.FileSize);
        return memory.ToArray();
    }

    private string WriteAllBytesToDisk(IVaultContext c, IObjectVersionInfo e, ObjectFileVersion f, string g, string i)
    {
        byte[] bytes = DownloadToMemory(c, e, f);
        System.IO.File.WriteAllBytes(i, bytes);
        return i;
    }
}
