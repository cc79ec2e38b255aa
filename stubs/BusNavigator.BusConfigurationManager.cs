// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationManager: helpers and serialization.
using System.Collections.Generic;

namespace torneTec.BusNavigator.BusConfigurationManager.Helper
{
    public partial interface IValueChangedReceiver
    {
        void OnValueChanged(object value, string variablePath);
    }
}

namespace torneTec.BusNavigator.BusConfigurationManager.SerializationV4
{
    public partial class BNVSerialization
    {
        [System.Xml.Serialization.XmlElement("Monitor")]
        public List<Monitor> Monitor { get; set; } = new List<Monitor>();
    }

    public partial class Monitor
    {
        public string UniqueObjectIdentifier { get; set; }
    }
}
