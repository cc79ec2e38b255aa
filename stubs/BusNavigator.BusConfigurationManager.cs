// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationManager: the serialisable (V4) monitoring settings and column sets.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Helper;
using torneTec.BusNavigator.Internal.MonitoringViewSettings;

namespace torneTec.BusNavigator.BusConfigurationManager.SerializationV4
{
    public enum ProtocolType
    {
        Standard,
        Can,
        SomeIp,
    }

    public enum ColumnSetSemanticType
    {
        Named,
    }

    public enum SortOrderType
    {
        None,
    }

    public partial class Column
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public bool IsConfigured { get; set; }

        [XmlAttribute]
        public SortOrderType SortOrder { get; set; }

        [XmlAttribute]
        public int Width { get; set; }
    }

    public partial class ColumnSet
    {
        [XmlAttribute]
        public string Guid { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public ColumnSetSemanticType Semantic { get; set; }

        [XmlElement("Column")]
        public List<Column> ColumnSetting { get; set; }

        /// <summary>The model's column set for this serialised one; columns whose ID names no property are left out.</summary>
        public IColumnSet GetBnInstance(BusNavigatorCommonTypes.Data.BusType busType)
        {
            var columns = new List<IColumn>();
            foreach (var column in ColumnSetting)
            {
                if (PropertyHelper.TryGetPropertyIdByEnumValueName(busType, column.ID, out int id))
                {
                    columns.Add(new BnColumn { ID = id, IsConfigured = column.IsConfigured, SortOrder = column.SortOrder.MapEnum<ColumnSortOrder>(), Width = column.Width });
                }
            }

            return new BnColumnSet { Guid = Guid, Name = Name, Semantic = Semantic.MapEnum<ColumnSetSemantic>(), Columns = columns };
        }
    }

    public partial class SomeIpSdPort
    {
        [XmlAttribute]
        public ushort Number { get; set; }
    }

    public partial class SomeIpSdPorts
    {
        [XmlElement("Port")]
        public List<SomeIpSdPort> Ports { get; set; } = new List<SomeIpSdPort>();
    }

    public partial class MonitoringViewSettings
    {
        [XmlAttribute]
        public ProtocolType ProtocolType { get; set; }

        [XmlAttribute]
        public string GuidOfActiveColumnSet { get; set; }

        public SomeIpSdPorts SomeIpSdPorts { get; set; }

        [XmlElement("ColumnSet")]
        public List<ColumnSet> ColumnSets { get; set; } = new List<ColumnSet>();
    }

    public partial class MonitoringViewDefaultSetting
    {
        [XmlElement("MonitoringViewSettings")]
        public List<MonitoringViewSettings> MonitoringViewSettings { get; set; } = new List<MonitoringViewSettings>();

        /// <summary>Reads the settings from their XML form (an empty text leaves them empty).</summary>
        public void InitByXml(string xml)
        {
            if (!string.IsNullOrEmpty(xml) && SerializationHelper.CreateTypeByXmlString(xml, out MonitoringViewDefaultSetting read))
            {
                MonitoringViewSettings = read.MonitoringViewSettings;
            }
        }

        /// <summary>The model's default settings built from these serialised ones.</summary>
        public IMonitorDefaultSettings GetBnInstance()
        {
            var result = new BnMonitorDefaultSettings();
            foreach (var settings in MonitoringViewSettings)
            {
                var protocolType = settings.ProtocolType.MapEnum<Data.Model.Bus.Enums.ProtocolType>();
                result.MonitoringViewSettings.Add(new BnMonitorDefaultSetting
                {
                    ProtocolType = protocolType,
                    GuidOfActiveColumnSet = settings.GuidOfActiveColumnSet,
                    SomeIpSdPorts = settings.SomeIpSdPorts,
                    WorkingColumnSets = new ObservableList<IColumnSet>(settings.ColumnSets.Select(c => c.GetBnInstance(protocolType.ConvertToBusType()))),
                });
            }

            return result;
        }
    }
}
