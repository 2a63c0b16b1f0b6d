namespace MFilesApi.Models
{
    /// <summary>
    /// A vault on a server, known by name and GUID.
    /// </summary>
    public class VaultItem
    {
        private string guid;

        public string Name { get; set; }

        public string GetGuid()
        {
            return guid;
        }

        public void SetGuid(string value)
        {
            guid = value;
        }
    }
}
