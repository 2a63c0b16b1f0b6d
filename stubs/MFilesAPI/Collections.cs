// Stand-in for the vault server's client API (MFilesAPI): the read-only collections, which, like
// COM collections, are enumerable only without a generic item type.
using System.Collections;
using System.Collections.Generic;

namespace MFilesAPI
{
    public class VaultsOnServer : IEnumerable
    {
        private readonly List<VaultOnServer> items;

        internal VaultsOnServer(IEnumerable<VaultOnServer> items)
        {
            this.items = new List<VaultOnServer>(items);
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

    public class ObjectVersions : IEnumerable
    {
        private readonly List<ObjectVersion> items;

        internal ObjectVersions(IEnumerable<ObjectVersion> items)
        {
            this.items = new List<ObjectVersion>(items);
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

    public class ObjectSearchResults : IEnumerable
    {
        private readonly List<ObjectVersion> items;

        internal ObjectSearchResults(IEnumerable<ObjectVersion> items)
        {
            this.items = new List<ObjectVersion>(items);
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

    public class ObjectFiles : IEnumerable
    {
        private readonly List<ObjectFile> items;

        internal ObjectFiles(IEnumerable<ObjectFile> items)
        {
            this.items = new List<ObjectFile>(items);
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

    public class ObjectClasses : IEnumerable
    {
        private readonly List<ObjectClass> items;

        internal ObjectClasses(IEnumerable<ObjectClass> items)
        {
            this.items = new List<ObjectClass>(items);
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

    public class AssociatedPropertyDefs : IEnumerable
    {
        private readonly List<AssociatedPropertyDef> items;

        internal AssociatedPropertyDefs(IEnumerable<AssociatedPropertyDef> items)
        {
            this.items = new List<AssociatedPropertyDef>(items);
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

    public class PropertyDefs : IEnumerable
    {
        private readonly List<PropertyDef> items;

        internal PropertyDefs(IEnumerable<PropertyDef> items)
        {
            this.items = new List<PropertyDef>(items);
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

    public class PropertyValues : IEnumerable
    {
        private readonly List<PropertyValue> items;

        internal PropertyValues(IEnumerable<PropertyValue> items)
        {
            this.items = new List<PropertyValue>(items);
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
}
