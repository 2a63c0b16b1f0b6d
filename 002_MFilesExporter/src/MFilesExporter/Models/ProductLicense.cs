using System;

namespace MFilesExporter.Models;

public class ProductLicense
{
    private readonly string _name;
    private readonly DateTime? _persistentLicenseEpiry;
    private readonly string _publicKey;
    private string _privateKey;
    private readonly DateTime _releaseDate;
    private readonly State _state;
    private readonly bool _trial;

    public string Name => _name;

    public DateTime? GetExpiryDate()
    {
        return _persistentLicenseEpiry;
    }

    public string LicenseKey => _publicKey;

    /// <summary>
    /// This is the only mutable field, so the license text can be filled in after construction.
    /// </summary>
    public string License
    {
        get => _privateKey;
        set => _privateKey = value;
    }

    public DateTime ReleaseDate => _releaseDate;

    public State State => _state;

    /// <summary>
    /// The result comes from the _trial field.
    /// </summary>
    public bool IsActive()
    {
        return _trial;
    }
}
