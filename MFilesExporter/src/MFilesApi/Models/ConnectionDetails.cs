namespace MFilesApi.Models
{
    /// <summary>
    /// What is needed to reach a vault server and log in to it.
    /// </summary>
    public class ConnectionDetails
    {
        public AuthenticationMode AuthenticationMode { get; set; }
        public ConnectionMode ConnectionMode { get; set; }
        public int Port { get; set; }
        public string Server { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
    }
}
