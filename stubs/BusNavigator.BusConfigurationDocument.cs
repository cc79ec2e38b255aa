// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationDocument: the bus configuration helpers.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using System;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    public static partial class ConfigurationHelper
    {
        public static ProtocolType ToProtocolType(BusType busType)
        {
            return busType.MapEnum<ProtocolType>();
        }
    }
}

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;

    public static partial class ConfigurationHelper
    {
        /// <summary>
        /// Returns the TRC path of a bus object; the stand-in takes the path as it stands.
        /// </summary>
        public static string AdjustTRCPath(string path, IBnObject bnObject)
        {
            return path;
        }
    }
}

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    /// <summary>A CAN communication matrix of the document: holds what it is given.</summary>
    public partial class CANCommunicationMatrix : IBnCommunicationMatrix, ICommunicationMatrixInternal
    {
        public string Name { get; set; }
        public object Parent { get; set; }
        public torneTec.BusNavigator.Automation.DataBaseType DataBaseType { get; set; }
        public string TRCPrefixGlobalPath { get; set; }
        public int DatabaseID { get; set; }
    }

    /// <summary>A variable of a bus object, addressed by its trace path.</summary>
    public partial class Variable
    {
        public Variable(string name, object bnObject)
        {
        }

        public string TrcPath { get; set; }
    }

    public static partial class ConfigurationHelper
    {
        /// <summary>The nearest object of type T up the Parent chain (the object itself excluded), or null.</summary>
        public static T GetParent<T>(this object bnObject) where T : class
        {
            object current = ParentOf(bnObject);
            while (current != null && !(current is T))
            {
                current = ParentOf(current);
            }
            return current as T;
        }

        private static object ParentOf(object bnObject) =>
            bnObject?.GetType().GetProperty("Parent", BindingFlags.Public | BindingFlags.Instance)?.GetValue(bnObject);
    }
}

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    public static partial class ConfigurationHelper
    {
        /// <summary>
        /// The nearest ancestor of <paramref name="obj"/> that is a <typeparamref name="T"/>, or null.
        /// </summary>
        public static T GetFirstParent<T>(IBnObject obj) where T : class
        {
            for (IBnObject parent = obj?.Parent as IBnObject; parent != null; parent = parent.Parent as IBnObject)
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    public partial interface IContextMenuStrip
    {
        object Tag { get; set; }
    }

    public partial interface IMonitorInternal
    {
        void HighlightMonitoringView();
    }

    public partial interface ICommunicationMatrixInternal
    {
        int DatabaseID { get; }

        string TRCPrefixGlobalPath { get; }
    }

    public partial interface IBusConfigurationInternal : torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject
    {
        IObjectModelEventSupport ObjectModelEvents { get; }

        string SystemName { get; }
    }

    /// <summary>
    /// Parent lookups over the data model: walks the Parent links of IBnObject upward.
    /// </summary>
    public static partial class ConfigurationHelper
    {

        public static T GetFirstParent<T>(this object o) where T : class
        {
            return GetParent<T>(o);
        }
    }
}

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    public partial class XMLSerializerCache
    {
        private readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

        public static XMLSerializerCache Instance { get; } = new XMLSerializerCache();

        public XmlSerializer GetSerializer(Type type)
        {
            lock (serializers)
            {
                if (!serializers.TryGetValue(type, out var serializer))
                {
                    serializer = new XmlSerializer(type);
                    serializers.Add(type, serializer);
                }
                return serializer;
            }
        }
    }

    /// <summary>A string writer that reports the encoding it was given.</summary>
    public partial class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding encoding;

        public StringWriterWithEncoding(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public override Encoding Encoding => encoding;
    }
}
