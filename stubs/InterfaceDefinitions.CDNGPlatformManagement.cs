// Stand-in for the host application's library torneTec.InterfaceDefinitions.CDNGPlatformManagement: the hardware interfaces.
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.CDNGPlatformManagement.HardwareInterface
{
    public enum ProtocolType
    {
        Can,
        Lin,
        Ethernet,
    }

    public enum DataLinkLayerType
    {
        Ethernet,
        Internal,
        VLAN,
    }

    public partial interface IHardwareInterface
    {
        ProtocolType Protocol { get; }
    }

    public partial interface IEthernetHardwareInterface : IHardwareInterface
    {
        IList<DataLinkLayerType> SupportedDataLinkLayerTypes { get; }
    }

    public partial interface IHardwareInterfaceProvider
    {
        IList<IHardwareInterface> SelectedInterfaces { get; }
    }

    public partial interface IHardwareInterface
    {
        string SerialNumber { get; }

        string Identifier { get; }

        string VendorName { get; }

        string InterfaceName { get; }
    }
}
