// Stand-in for the host application's library torneTec.Common.ManagedResources: the shared resources.

namespace torneTec.Common.ManagedResources
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Resources;

    public partial class Resource
    {
        /// <summary>The shared resources; the stand-in holds no resources, so every lookup gives null.</summary>
        public static ResourceManager ResourceManager { get; } = new SharedResourceManager();

        private class SharedResourceManager : ResourceManager
        {
            private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

            public override object GetObject(string name)
            {
                return GetObject(name, null);
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                return objects.TryGetValue(name, out var value) ? value : null;
            }
        }
    }
}
