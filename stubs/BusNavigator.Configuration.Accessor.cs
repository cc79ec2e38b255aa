// Stand-in for the host application's library torneTec.BusNavigator.Configuration.Accessor: the accessor data format versions.

namespace torneTec.BusNavigator.Configuration.Accessor
{
    public static partial class DataFormat
    {
        public const int SecondVersion = 2;

        public const int FourthVersion = 4;
    }
}
