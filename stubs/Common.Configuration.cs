// Stand-in for the host application's library torneTec.Common.Configuration: the user and global settings store.
using System.Collections.Generic;

namespace torneTec.Common.Configuration
{
    public partial interface IReadSettings
    {
        bool IsSet(string section, string valueName);

        int ReadInt32(string section, string valueName, int defaultValue);

        string ReadString(string section, string valueName, string defaultValue);

        IEnumerable<string> GetValueNames(string section);
    }

    public partial interface IReadSettingsGlobal
    {
        string ReadString(string section, string valueName, string defaultValue);

        IEnumerable<string> GetValueNames(string section);
    }

    public partial interface IWriteSettings
    {
        void WriteInt32(string section, string valueName, int value);

        void WriteString(string section, string valueName, string value);

        void ClearSection(string section);
    }

    [System.Runtime.InteropServices.Guid("3C7A2E55-8D41-4F0B-9B6E-2A5D7C1E4F10")]
    public partial interface IEnvironmentAccessor
    {
        string InstallationSetPath { get; }
    }
}
