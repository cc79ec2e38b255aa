// Stand-in for the host application's library torneTec.Common.ManagedResources: the shared resources.

namespace torneTec.Common.ManagedResources
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    public partial class Resource
    {
        /// <summary>The shared resources; the stand-in holds no art, so every lookup gives a blank placeholder image.</summary>
        public static ResourceManager ResourceManager { get; } = new SharedResourceManager();

        private class SharedResourceManager : ResourceManager
        {
            public override object GetObject(string name)
            {
                return GetObject(name, null);
            }

            /// <summary>A transparent 16x16 image, new on each call like an image read from resources.</summary>
            public override object GetObject(string name, CultureInfo culture)
            {
                return new Bitmap(16, 16);
            }
        }
    }
}
