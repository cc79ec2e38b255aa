// Stand-in for the host application's library torneTec.Common.Serialization: section-based settings streams.

namespace torneTec.Common.Serialization
{
    public partial interface IDSSerialize
    {
        int OpenSection(ref string sectionName);
        void CloseSection();
        void DeleteSection(string sectionName);
        int GetSubsection(ref string sectionName);
        int ReadData(ref string key, out object value);
        void WriteData(string key, object value);
    }

    public partial interface IDSSerializeExt
    {
        int OpenSection(ref string sectionName);
        void CloseSection();
    }

    public partial interface IDSStreamInfo
    {
        long CurrentSectionVersion { get; set; }
    }
}
