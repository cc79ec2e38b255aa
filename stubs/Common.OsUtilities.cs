// Stand-in for the host application's library torneTec.Common.OsUtilities: file system helpers.

namespace torneTec.Common.OsUtilities.FileSystem
{
    public static partial class PathUtility
    {
        public static char[] GetInvalidFileNameChars()
        {
            return System.IO.Path.GetInvalidFileNameChars();
        }
    }
}
