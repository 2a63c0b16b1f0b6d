// Stand-in for the vault server's client API (MFilesAPI): the read-only collections, which, like
// COM collections, are enumerable only without a generic item type.
using System.Collections;
using System.Collections.Generic;

namespace MFilesAPI
{
    /// <summary>
    /// This stub offers only Count and untyped enumeration over a copied list; the real MFilesAPI
    /// collections also give 1-based indexed Item access.
    /// </summary>
    public abstract class ReadOnlyItems<T> : IEnumerable
    {
        private readonly List<T> items;

        internal ReadOnlyItems(IEnumerable<T> items)
        {
            this.items = new List<T>(items);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class VaultsOnServer : ReadOnlyItems<VaultOnServer>
    {
        internal VaultsOnServer(IEnumerable<VaultOnServer> items) : base(items)
        {
        }
    }

    public class ObjectVersions : ReadOnlyItems<ObjectVersion>
    {
        internal ObjectVersions(IEnumerable<ObjectVersion> items) : base(items)
        {
        }
    }

    public class ObjectSearchResults : ReadOnlyItems<ObjectVersion>
    {
        internal ObjectSearchResults(IEnumerable<ObjectVersion> items) : base(items)
        {
        }
    }

    public class ObjectFiles : ReadOnlyItems<ObjectFile>
    {
        internal ObjectFiles(IEnumerable<ObjectFile> items) : base(items)
        {
        }
    }

    public class ObjectClasses : ReadOnlyItems<ObjectClass>
    {
        internal ObjectClasses(IEnumerable<ObjectClass> items) : base(items)
        {
        }
    }

    public class AssociatedPropertyDefs : ReadOnlyItems<AssociatedPropertyDef>
    {
        internal AssociatedPropertyDefs(IEnumerable<AssociatedPropertyDef> items) : base(items)
        {
        }
    }

    public class PropertyDefs : ReadOnlyItems<PropertyDef>
    {
        internal PropertyDefs(IEnumerable<PropertyDef> items) : base(items)
        {
        }
    }

    /// <summary>
    /// Read-only here with an internal constructor, unlike MFilesAPI, where callers can create
    /// PropertyValues and fill it with Add.
    /// </summary>
    public class PropertyValues : ReadOnlyItems<PropertyValue>
    {
        internal PropertyValues(IEnumerable<PropertyValue> items) : base(items)
        {
        }
    }
}
