/*
 * Holds the details of one file of an object. Id and FileName are auto-properties, while revision,
 * UTC creation and modification times and size sit in private fields that are reached only through
 * Get/Set method pairs.
 */
using System;

namespace MFilesApi.Models
{
    public class ObjectFileInfo
    {
        /// <summary>
        /// Every setter stores its value exactly as given, with no range or time-kind check, so
        /// these fields hold whatever the caller last set.
        /// </summary>
        private int _Revision;
        private DateTime _CreatedUtc;
        private DateTime _ModifiedUtc;
        private long _Size;

        public int Id { get; set; }

        public int GetRevision()
        {
            return _Revision;
        }

        public void SetRevision(int revision)
        {
            _Revision = revision;
        }

        public string FileName { get; set; }

        public DateTime GetCreatedUtc()
        {
            return _CreatedUtc;
        }

        public void SetCreatedUtc(DateTime createdUtc)
        {
            _CreatedUtc = createdUtc;
        }

        public DateTime GetModifiedUtc()
        {
            return _ModifiedUtc;
        }

        public void SetModifiedUtc(DateTime modifiedUtc)
        {
            _ModifiedUtc = modifiedUtc;
        }

        public long GetSize()
        {
            return _Size;
        }

        public void SetSize(long size)
        {
            _Size = size;
        }
    }
}
