namespace MFilesApi.Models
{
    /// <summary>
    /// One property of a class.
    /// </summary>
    public class PropertyItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public bool Required { get; set; }
        public bool IsPredefined { get; set; }
    }
}
