using System.Collections.Generic;

namespace MFilesApi.Models
{
    /// <summary>
    /// A class of the vault with the properties its objects carry.
    /// </summary>
    public class ClassModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<PropertyItem> ClassProperties { get; } = new List<PropertyItem>();
    }
}
