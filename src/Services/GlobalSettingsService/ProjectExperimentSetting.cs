/*
 * XML shapes for storing experiment settings per project. Each setting carries a version, a
 * protocol type as an attribute, and its column sets as repeated ColumnSet elements.
 * ProjectExperimentSettings holds many settings as repeated Settings elements.
 */
using torneTec.BusNavigator.BusConfigurationManager.SerializationV4;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using ColumnSet = torneTec.BusNavigator.BusConfigurationManager.SerializationV4.ColumnSet;
using ProtocolType = torneTec.BusNavigator.BusConfigurationManager.SerializationV4.ProtocolType;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.GlobalSettingsService
{
    [XmlType(AnonymousType = true, TypeName = "BusNavigatorProjectExperimentSetting")]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "BusNavigatorProjectExperimentSetting")]
    public class ProjectExperimentSetting
    {
        /// <summary>
        /// XmlSerializer needs this constructor; when the XML holds no ColumnSet elements, the
        /// empty list it creates keeps ColumnSets non-null.
        /// </summary>
        public ProjectExperimentSetting()
        {
            this.Version = 1;
            this.ProtocolType = ProtocolType.Standard;
            this.ColumnSets = new List<ColumnSet>();
        }

        /// <summary>
        /// The given list is stored by reference, so later changes to it show here; a null list
        /// stays null.
        /// </summary>
        public ProjectExperimentSetting(List<ColumnSet> columnSet, ProtocolType protocolType)
        {
            this.Version = 1;
            this.ColumnSets = columnSet;
            this.ProtocolType = protocolType;
        }

        [XmlElement("Version")]
        public int Version { get; set; }

        [XmlAttribute(AttributeName = "ProtocolType")]
        public ProtocolType ProtocolType { get; set; }

        [XmlElement("ColumnSet")]
        public List<ColumnSet> ColumnSets { get; set; }
    }

    [XmlType(AnonymousType = true, TypeName = "BusNavigatorProjectExperimentSettings")]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "BusNavigatorProjectExperimentSettings")]
    public class ProjectExperimentSettings
    {
        /// <summary>
        /// Left null until assigned or filled by deserialization.
        /// </summary>
        [XmlElement("Settings")]
        public List<ProjectExperimentSetting> Settings { get; set; }
    }
}
