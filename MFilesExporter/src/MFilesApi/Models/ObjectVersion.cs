namespace MFilesApi.Models
{
    /// <summary>
    /// Identifies a particular version of an object.
    /// </summary>
    public class ObjectVersion
    {
        private int revision;

        public int GetRevision()
        {
            return revision;
        }

        public void SetRevision(int value)
        {
            revision = value;
        }

        public int Id { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// The object type; an object is known by type and ID together.
        /// </summary>
        public int Type { get; set; }
    }
}
