/*
 * Protects a value under a key and supplies stored login credentials.
 */
namespace MFilesExporter.Factories
{
    internal interface IKeyValueStore
    {
        string Protect(string key, string value);
        string GetUserName();
        string GetPassword();
    }
}
