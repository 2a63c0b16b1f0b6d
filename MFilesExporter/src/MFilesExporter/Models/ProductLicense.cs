/*
 * Holds a product licence as given to the constructor. Only License can change afterwards. State
 * is fixed at construction from the isValid flag.
 */
using System;
using State = MFilesExporter.Models.ValidationResult;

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

    public ProductLicense(string name, string licenseKey, string license, DateTime? expiryDate, DateTime releaseDate, bool isValid)
    {
        _name = name;
        _publicKey = licenseKey;
        _privateKey = license;
        _persistentLicenseEpiry = expiryDate;
        _releaseDate = releaseDate;
        _trial = isValid;
        // A licence whose signature is not verified stays Unknown.
        _state = isValid ? ValidationResult.Valid : ValidationResult.Unknown;
    }

    public string Name => _name;

    public DateTime? GetExpiryDate()
    {
        return _persistentLicenseEpiry;
    }

    public string LicenseKey => _publicKey;

    public string License
    {
        get => _privateKey;
        set => _privateKey = value;
    }

    public DateTime ReleaseDate => _releaseDate;

    public State State => _state;

    /// <summary>
    /// Returns the constructor's isValid flag, so it is true exactly when State is Valid.
    /// </summary>
    public bool IsActive()
    {
        return _trial;
    }
}
