/*
 * Holds a name as a property and a description reached through get and set methods.
 */
namespace MFilesApi.Models
{
    public class NamedItem
    {
        private string description;

        public string Name { get; set; }

        public string GetDescription()
        {
            return description;
        }

        public void SetDescription(string value)
        {
            description = value;
        }
    }
}
