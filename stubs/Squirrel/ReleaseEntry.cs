// Stand-in for the Squirrel update framework: one package of a feed and its version.
using System;

namespace Squirrel
{
    public class ReleaseEntry
    {
        public ReleaseEntry(string filename, SemanticVersion version)
        {
            Filename = filename;
            Version = version;
        }

        public string Filename { get; }

        public SemanticVersion Version { get; }

        /// <summary>
        /// Reads "sha1 Name-1.2.3-full.nupkg size"; the version is the part after the last name dash.
        /// </summary>
        internal static ReleaseEntry ParseLine(string line)
        {
            var filename = line.Trim().Split(' ')[1];
            var name = filename.Substring(0, filename.Length - "-full.nupkg".Length);
            return new ReleaseEntry(filename, new SemanticVersion(new Version(name.Substring(name.LastIndexOf('-') + 1))));
        }
    }

    public class SemanticVersion
    {
        public SemanticVersion(Version version)
        {
            Version = version;
        }

        public Version Version { get; }

        public override string ToString()
        {
            return Version.ToString(3);
        }
    }
}
