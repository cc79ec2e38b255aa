/*
 * Keeps the default monitoring view settings for LIN, CAN and FlexRay and converts them to and
 * from an XML string built on the SerializationV2 types. Deserialize maps each serialized entry
 * onto one of the three fields by its ProtocolType; Serialize builds one entry per protocol and
 * writes it with a serializer for the same type, so a string from Serialize read back through
 * Deserialize restores the version, view modes, scroll mode and column settings. The two private
 * converters copy the same fields in opposite directions and translate enums with MapEnum.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.MonitoringControl;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    public class MonitoringViewDefaultSettings
    {
        #region  private Members
        /// <summary>
        /// Each starts as an empty setting and is replaced by Deserialize or by a property setter.
        /// </summary>
        MonitoringViewDefaultSetting _flexRayMonitoringDefaultSetting;
        MonitoringViewDefaultSetting _linMonitoringDefaultSetting;
        MonitoringViewDefaultSetting _canMonitoringDefaultSetting;
        #endregion


        #region  Konstruktor

        public MonitoringViewDefaultSettings()
        {
            _flexRayMonitoringDefaultSetting = new MonitoringViewDefaultSetting();
            _linMonitoringDefaultSetting = new MonitoringViewDefaultSetting();
            _canMonitoringDefaultSetting = new MonitoringViewDefaultSetting();
        }
        #endregion

        public void Deserialize(string ucdPropertyValue)
        {
            StringReader sr = null;
            try
            {
                // Serialize requests a serializer for the same type from XMLSerializerCache, so
                // both directions use the same XML shape.
                var monitoringViewSettingsSerializer = XMLSerializerCache.Instance.GetSerializer(typeof(BusConfigurationManager.SerializationV2.MonitoringViewDefaultSetting));

                sr = new StringReader(ucdPropertyValue);

                BusConfigurationManager.SerializationV2.MonitoringViewDefaultSetting monitoringViewSetting =
                    (BusConfigurationManager.SerializationV2.MonitoringViewDefaultSetting)monitoringViewSettingsSerializer.Deserialize(sr);

                // Protocols missing from the XML keep their current values, a protocol that
                // appears twice takes its later entry, and ProtocolType values not listed below
                // are ignored.
                foreach (var monitoringViewSettings in monitoringViewSetting.MonitoringViewSettings)
                {
                    switch (monitoringViewSettings.ProtocolType)
                    {
                        case BusConfigurationManager.SerializationV2.ProtocolType.LIN:
                            _linMonitoringDefaultSetting = ConvertToMonitoringViewDefaultSetting(monitoringViewSettings);
                            break;

                        case BusConfigurationManager.SerializationV2.ProtocolType.CAN:
                            _canMonitoringDefaultSetting = ConvertToMonitoringViewDefaultSetting(monitoringViewSettings);
                            break;

                        case BusConfigurationManager.SerializationV2.ProtocolType.FLEXRAY:
                            _flexRayMonitoringDefaultSetting = ConvertToMonitoringViewDefaultSetting(monitoringViewSettings);
                            break;
                    }
                }

            }
            catch (Exception)
            {
                // Any failure, such as malformed XML or a null column list in an entry, replaces
                // all three settings with the initial defaults, including those already converted
                // from earlier entries.
                _linMonitoringDefaultSetting = new MonitoringViewDefaultSetting { DefaultSettings = ViewSettings.LINIntitialDefaultConfiguration };
                _canMonitoringDefaultSetting = new MonitoringViewDefaultSetting { DefaultSettings = ViewSettings.CANIntitialDefaultConfiguration };
                _flexRayMonitoringDefaultSetting = new MonitoringViewDefaultSetting { DefaultSettings = ViewSettings.FLXIntitialDefaultConfiguration };
            }
            finally
            {
                // The null check covers a failure that happens before the reader is created.
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
            }
        }

        public string Serialize
        {
            get
            {
                // Entries are written in the fixed order LIN, CAN, FLEXRAY.
                var monitoringViewDefaultSetting = new BusConfigurationManager.SerializationV2.MonitoringViewDefaultSetting();
                monitoringViewDefaultSetting.MonitoringViewSettings = new List<torneTec.BusNavigator.BusConfigurationManager.SerializationV2.MonitoringViewSettings>();

                // These conversions run outside the try below, so a null setting or a null
                // DefaultSettings throws to the caller instead of producing an empty string.
                var linSetting = ConvertToMonitoringViewSettings(_linMonitoringDefaultSetting);
                // Needed because ConvertToMonitoringViewSettings always fills in CAN.
                linSetting.ProtocolType = BusConfigurationManager.SerializationV2.ProtocolType.LIN;
                monitoringViewDefaultSetting.MonitoringViewSettings.Add(linSetting);


                var canSetting = ConvertToMonitoringViewSettings(_canMonitoringDefaultSetting);
                canSetting.ProtocolType = BusConfigurationManager.SerializationV2.ProtocolType.CAN;
                monitoringViewDefaultSetting.MonitoringViewSettings.Add(canSetting);


                // The FlexRay property returns _flexRayMonitoringDefaultSetting, so this matches
                // the other two calls.
                var flxSetting = ConvertToMonitoringViewSettings(FlexRayMonitoringDefaultSettings);
                flxSetting.ProtocolType = BusConfigurationManager.SerializationV2.ProtocolType.FLEXRAY;
                monitoringViewDefaultSetting.MonitoringViewSettings.Add(flxSetting);


                string ucdPropertyValue = string.Empty;
                StringWriterWithEncoding sw = null;
                try
                {
                    var monitoringViewSettingsSerializer = XMLSerializerCache.Instance.GetSerializer(typeof(BusConfigurationManager.SerializationV2.MonitoringViewDefaultSetting));

                    sw = new StringWriterWithEncoding(Encoding.UTF8);
                    monitoringViewSettingsSerializer.Serialize(sw, monitoringViewDefaultSetting);

                    // If serialization fails, ucdPropertyValue stays empty, so callers get
                    // string.Empty instead of an exception.
                    ucdPropertyValue = sw.ToString();
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Close();
                        sw.Dispose();
                    }
                }
                return ucdPropertyValue;
            }
        }


        /// <summary>
        /// Copies the version, view mode, sub-view mode, scroll mode and each configured column
        /// (ID, width, sort order, configured flag) into the serialization type, keeping column
        /// order. ProtocolType is set to CAN here, and Serialize overwrites it for LIN and FlexRay.
        /// </summary>
        private BusConfigurationManager.SerializationV2.MonitoringViewSettings ConvertToMonitoringViewSettings(MonitoringViewDefaultSetting monitoringDefaultSetting)
        {
            var ms = new BusConfigurationManager.SerializationV2.MonitoringViewSettings();
            ms.KernelSubViewMode = BusConfigurationManager.SerializationV2.BNVSerialization.MapEnum<BusConfigurationManager.SerializationV2.KernelSubViewModeType>(monitoringDefaultSetting.DefaultSettings.SubViewMode);
            ms.KernelViewMode = BusConfigurationManager.SerializationV2.BNVSerialization.MapEnum<BusConfigurationManager.SerializationV2.KernelViewModeType>(monitoringDefaultSetting.DefaultSettings.ViewMode);
            ms.ProtocolType = BusConfigurationManager.SerializationV2.ProtocolType.CAN;
            ms.ScrollMode = BusConfigurationManager.SerializationV2.BNVSerialization.MapEnum<BusConfigurationManager.SerializationV2.ScrollModeType>(monitoringDefaultSetting.DefaultSettings.ScrollMode);
            ms.Version = monitoringDefaultSetting.DefaultSettings.Version;

            ms.ConfiguredColumns = new List<BusConfigurationManager.SerializationV2.ConfiguredColumnsColumnSetting>();

            foreach (var columnSetting in monitoringDefaultSetting.DefaultSettings.ConfiguredColumns)
            {
                var conColSetting = new BusConfigurationManager.SerializationV2.ConfiguredColumnsColumnSetting();
                
                conColSetting.ID = columnSetting.ID;
                conColSetting.Width = columnSetting.Width;

                conColSetting.SortOrder = BusConfigurationManager.SerializationV2.BNVSerialization.MapEnum<BusConfigurationManager.SerializationV2.SortOrderType>(columnSetting.SortOrder);
                conColSetting.IsConfigured = columnSetting.IsConfigured;

                ms.ConfiguredColumns.Add(conColSetting);
            }
            return ms;
        }

        /// <summary>
        /// Inverse of ConvertToMonitoringViewSettings: builds a new ViewSettings and a new column
        /// list from the serialized entry, keeping column order. ProtocolType is not read, because
        /// Deserialize has already chosen the target field.
        /// </summary>
        private MonitoringViewDefaultSetting ConvertToMonitoringViewDefaultSetting(BusConfigurationManager.SerializationV2.MonitoringViewSettings monitoringViewSettingse)
        {
            var dfaultSetting = new MonitoringViewDefaultSetting();

            dfaultSetting.DefaultSettings = new ViewSettings();
            dfaultSetting.DefaultSettings.Version = monitoringViewSettingse.Version;
            dfaultSetting.DefaultSettings.ScrollMode = BusConfigurationManager.SerializationV2.BNVSerialization.MapEnum<BusNavigatorVirtualTreeListView.VirtualTreeListView.ScrollMode>(monitoringViewSettingse.ScrollMode);
            dfaultSetting.DefaultSettings.ViewMode = BusConfigurationManager.SerializationV2.BNVSerialization.MapEnum<KernelViewMode>(monitoringViewSettingse.KernelViewMode);
            dfaultSetting.DefaultSettings.SubViewMode = BusConfigurationManager.SerializationV2.BNVSerialization.MapEnum<KernelSubViewMode>(monitoringViewSettingse.KernelSubViewMode);

            var columnSettings = new List<ExternalColumnSettings>();
            foreach (var columnSetting in monitoringViewSettingse.ConfiguredColumns)
            {
                var eColumnSetting = new ExternalColumnSettings();

                eColumnSetting.ID = columnSetting.ID;
                eColumnSetting.SortOrder = BusConfigurationManager.SerializationV2.BNVSerialization.MapEnum<BusNavigatorVirtualTreeListView.DataModel.SortOrder>(columnSetting.SortOrder);
                eColumnSetting.Width = columnSetting.Width;

                eColumnSetting.IsConfigured = columnSetting.IsConfigured;
                columnSettings.Add(eColumnSetting);
            }

            dfaultSetting.DefaultSettings.ConfiguredColumns = columnSettings;
            return dfaultSetting;
        }

        /// <summary>
        /// Accessor to CanMonitoringDefaultSettings
        /// </summary>
        public MonitoringViewDefaultSetting CanMonitoringDefaultSettings
        {
            get
            {
                return _canMonitoringDefaultSetting;
            }
            // Stores the given instance as it is, without cloning, so later changes by the caller
            // show up in Serialize.
            set
            {
                _canMonitoringDefaultSetting = value;
            }
        }

        /// <summary>
        /// Accessor to LinMonitoringDefaultSettings
        /// </summary>
        public MonitoringViewDefaultSetting LinMonitoringDefaultSettings
        {
            get
            {
                return _linMonitoringDefaultSetting;
            }
            set
            {
                _linMonitoringDefaultSetting = value;
            }
        }

        /// <summary>
        /// Accessor to FlexRayMonitoringDefaultSettings
        /// </summary>
        public MonitoringViewDefaultSetting FlexRayMonitoringDefaultSettings
        {
            get
            {
                return _flexRayMonitoringDefaultSetting;
            }
            set
            {
                _flexRayMonitoringDefaultSetting = value;
            }
        }
    }
}
